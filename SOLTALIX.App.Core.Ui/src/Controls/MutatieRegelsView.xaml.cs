/*
 * Holds a list of mutation lines, add/edit/remove commands and totals rows as bindable properties,
 * plus localized text sources for its XAML. When the list property is reassigned, the change
 * callback unsubscribes from the old collection's CollectionChanged, subscribes to the new one and
 * recomputes ShowTotal. ShowTotal is a field-backed property that raises PropertyChanged, so the
 * XAML can show totals only while the list has at least one item. The commands and totals are only
 * stored for the XAML to bind to; this class never invokes them.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class MutatieRegelsView : ContentView
    {
        public static readonly BindableProperty MutatieRegelsProperty = BindableProperty.Create(
			propertyName: "MutatieRegels",
			returnType: typeof(MvxObservableCollection<MutatieRegel>),
			declaringType: typeof(MutatieRegelsView),
			propertyChanged: OnMutatieRegelsPropertyChanged);

        /// <summary>
        /// Detaching from the old collection before attaching to the new one stops a replaced
        /// collection from still changing ShowTotal. It also stops the old collection from keeping
        /// this view referenced.
        /// </summary>
        static void OnMutatieRegelsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (MutatieRegelsView)bindable;
            if (oldValue is MvxObservableCollection<MutatieRegel> oldRegels)
                oldRegels.CollectionChanged -= view.MutatieRegels_CollectionChanged;
            // If the new value is null, nothing is subscribed and ShowTotal becomes false.
            view.SetMutatieRegelsCollectionChanged();
        }

        public static readonly BindableProperty AddMutatieRegelCommandProperty = BindableProperty.Create(
			propertyName: "AddMutatieRegelCommand",
			returnType: typeof(IMvxCommand),
			declaringType: typeof(MutatieRegelsView));

        public static readonly BindableProperty EditMutatieRegelCommandProperty = BindableProperty.Create(
			propertyName: "EditMutatieRegelCommand",
			returnType: typeof(IMvxCommand),
			declaringType: typeof(MutatieRegelsView));

        public static readonly BindableProperty RemoveMutatieRegelCommandProperty = BindableProperty.Create(
			propertyName: "RemoveMutatieRegelCommand",
			returnType: typeof(IMvxCommand),
			declaringType: typeof(MutatieRegelsView));

        public static readonly BindableProperty MutatieTotalsProperty = BindableProperty.Create(
			propertyName: "MutatieTotals",
			returnType: typeof(IEnumerable<ITotalsRow>),
			declaringType: typeof(MutatieRegelsView));

        /// <summary>
        /// This is a plain field, not a bindable property, so the setter announces changes through
        /// OnPropertyChanged.
        /// </summary>
        bool _showTotal;

        public MvxObservableCollection<MutatieRegel> MutatieRegels
        {
            get { return (MvxObservableCollection<MutatieRegel>)GetValue(MutatieRegelsProperty); }
            set { SetValue(MutatieRegelsProperty, value); }
        }
        public IMvxCommand AddMutatieRegelCommand
        {
            get { return (IMvxCommand)GetValue(AddMutatieRegelCommandProperty); }
            set { SetValue(AddMutatieRegelCommandProperty, value); }
        }
        public IMvxCommand EditMutatieRegelCommand
        {
            get { return (IMvxCommand)GetValue(EditMutatieRegelCommandProperty); }
            set { SetValue(EditMutatieRegelCommandProperty, value); }
        }
        public IMvxCommand RemoveMutatieRegelCommand
        {
            get { return (IMvxCommand)GetValue(RemoveMutatieRegelCommandProperty); }
            set { SetValue(RemoveMutatieRegelCommandProperty, value); }
        }
        public IEnumerable<ITotalsRow> MutatieTotals
        {
            get { return (IEnumerable<ITotalsRow>)GetValue(MutatieTotalsProperty); }
            set { SetValue(MutatieTotalsProperty, value); }
        }
        public bool ShowTotal
        {
            get { return _showTotal; }
            set { _showTotal = value; OnPropertyChanged(); }
        }

        public IMvxLanguageBinder TextSource
        {
            // Each read creates a new binder for the app's "Mutaties" texts. SharedTextSource
            // below does the same for "Shared".
            get { return new MvxLanguageBinder("SOLTALIX.App", "Mutaties"); }
        }

        public IMvxLanguageBinder SharedTextSource
        {
            get { return new MvxLanguageBinder("SOLTALIX.App", "Shared"); }
        }

        public MutatieRegelsView()

        {
            InitializeComponent();
        }

        void SetMutatieRegelsCollectionChanged()
        {
            if(MutatieRegels != null)
            {
                MutatieRegels.CollectionChanged += MutatieRegels_CollectionChanged;
            }
            // For example, a new collection with 3 items gives true, while an empty or null
            // collection gives false.
            ShowTotal = MutatieRegels != null && MutatieRegels.Count > 0;
        }

        private void MutatieRegels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This handler is only subscribed while MutatieRegels is non-null, so Count is read
            // without a null check. Every add, remove or reset re-evaluates the flag, so removing
            // the last item sets it to false.
            ShowTotal = MutatieRegels.Count > 0;
        }
    }
}
