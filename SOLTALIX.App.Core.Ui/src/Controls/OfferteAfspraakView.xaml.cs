/*
 * A Xamarin.Forms view that exposes an agenda list and two commands as bindable properties, so a
 * hosting page can bind them, and that switches between a collapsed and an expanded state. The
 * Even flag alternates two colours. When Even changes, its static callback raises change
 * notifications for ViewBackgroundColor and SeperatorColor so XAML bindings re-read them. Both
 * colours are white or the EbBackgroundColor application resource, and always the opposite of each
 * other. Expanded is a plain field-backed property, and the tap handler only ever sets it to true.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.Ui.Resources;
using MvvmCross.Commands;
using MvvmCross.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.Ui.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferteAfspraakView : ContentView
    {
        private bool _expanded;

        /// <summary>
        /// A new binder instance is created each time TextSource is read.
        /// </summary>
        public IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");

        public static readonly BindableProperty AgendaProperty =
            BindableProperty.Create(propertyName: "Agenda",
                returnType: typeof(IList<OfferteAfspraak>),
                declaringType: typeof(OfferteAfspraakView));
        public IList<OfferteAfspraak> Agenda
        {
            get { return (IList<OfferteAfspraak>)GetValue(AgendaProperty); }
            set { SetValue(AgendaProperty, value); }
        }

        public static readonly BindableProperty AddAfspraakCommandProperty =
            BindableProperty.Create(propertyName: "AddAfspraakCommand",
                returnType: typeof(IMvxCommand),
                declaringType: typeof(OfferteAfspraakView));
        public IMvxCommand AddAfspraakCommand
        {
            get { return (IMvxCommand)GetValue(AddAfspraakCommandProperty); }
            set { SetValue(AddAfspraakCommandProperty, value); }
        }

        public bool Expanded
        {
            get => _expanded;
            // The setter raises the change notification on every assignment, even when the value
            // is unchanged.
            set
            {
                _expanded = value;
                OnPropertyChanged(nameof(Expanded));
            }
        }

        /// <summary>
        /// Defaults to false, so the view starts with a white background and a resource-coloured
        /// separator.
        /// </summary>
        public static readonly BindableProperty EvenProperty =
            BindableProperty.Create(propertyName: "Even",
                        returnType: typeof(bool),
                        declaringType: typeof(OfferteAfspraakView),
                        defaultValue: false,
                        propertyChanged: EvenPropertyChanged);
        public bool Even
        {
            get { return (bool)GetValue(EvenProperty); }
            set { SetValue(EvenProperty, value); }
        }

        public static readonly BindableProperty AfspraakSelectedCommandProperty =
            BindableProperty.Create(propertyName: "AfspraakSelectedCommand",
                returnType: typeof(IMvxCommand<OfferteAfspraak>),
                declaringType: typeof(OfferteAfspraakView));
        public IMvxCommand<OfferteAfspraak> AfspraakSelectedCommand
        {
            get { return (IMvxCommand<OfferteAfspraak>)GetValue(AfspraakSelectedCommandProperty); }
            set { SetValue(AfspraakSelectedCommandProperty, value); }
        }

        /// <summary>
        /// Mirrors ViewBackgroundColor: Even true gives a white separator on a resource-coloured
        /// background, and Even false gives the reverse.
        /// </summary>
        public Color SeperatorColor
        {
            get
            {
                return Even ? Color.White : GetEbBackgroundColor();
            }
        }

        /// <summary>
        /// The colour properties are computed and have no change events of their own, so this
        /// callback raises them for the instance whose Even value changed.
        /// </summary>
        private static void EvenPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as OfferteAfspraakView)?.OnPropertyChanged(nameof(OfferteAfspraakView.ViewBackgroundColor));
            (bindable as OfferteAfspraakView)?.OnPropertyChanged(nameof(OfferteAfspraakView.SeperatorColor));
        }


        public Color ViewBackgroundColor
        {
            get
            {
                return Even ? GetEbBackgroundColor() : Color.White;
            }
        }


        public OfferteAfspraakView()
        {
            InitializeComponent();
        }

        private Color GetEbBackgroundColor()
        {
            // Casts the resource directly to Color, so this throws if the key is missing from the
            // application resources or holds another type.
            return (Color)Application.Current.Resources["EbBackgroundColor"];
        }

        private void CollapsedViewTapped(object sender, System.EventArgs e)
        {
            Expanded = true;
        }

    }
}
