/*
 * A Grid control that shows filter chips from a bound collection and lets each chip be cleared.
 * Clearing goes through ChipClearedCommand, which asks the optional ChipRemovedCommand for
 * permission, removes the field from ItemsSource when possible, resets the field and then runs
 * ChipRemovedCommand. GradientColor follows HasWhiteBackground.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using SOLTALIX.App.Core.Forms;
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterChips : Grid
    {
        public static readonly BindableProperty ChipRemovedCommandProperty = BindableProperty.Create(
            nameof(ChipRemovedCommand), typeof(ICommand), typeof(FilterChips), null, BindingMode.OneWay);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(FilterChips), null,
                BindingMode.OneWay);

        public static readonly BindableProperty HasWhiteBackgroundProperty = BindableProperty.Create(
            nameof(HasWhiteBackground), typeof(bool), typeof(FilterChips), false, BindingMode.OneWay,
            propertyChanged: OnHasWhiteBackgroundChanged);

        public FilterChips()
        {
            // Assigned before InitializeComponent so bindings created there see a non-null
            // command, since this get-only property raises no change notification.
            ChipClearedCommand = new MvxCommand<IFormField>(ChipCleared);
            InitializeComponent();
        }

        /// <summary>
        /// GradientColor is computed and has no bindable property, so its change must be raised
        /// here for bindings to refresh.
        /// </summary>
        private static void OnHasWhiteBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FilterChips)?.OnPropertyChanged(nameof(GradientColor));
        }

        public ICommand ChipRemovedCommand
        {
            get => (ICommand) GetValue(ChipRemovedCommandProperty);
            set => SetValue(ChipRemovedCommandProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable) GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool HasWhiteBackground
        {
            get => (bool) GetValue(HasWhiteBackgroundProperty);
            set => SetValue(HasWhiteBackgroundProperty, value);
        }

        public Color GradientColor => HasWhiteBackground ? Color.White : GetEbBackgroundColor();

        public ICommand ChipClearedCommand { get; }

        private void ChipCleared(IFormField formField)
        {
            // A null ChipRemovedCommand never blocks clearing; a non-null one returning false
            // cancels every step, leaving the list and the value unchanged.
            if (ChipRemovedCommand != null && !ChipRemovedCommand.CanExecute(formField)) return;
            // Only an ICollection<IFormField> that holds the field is changed; other enumerables
            // stay as they are.
            if (ItemsSource is ICollection<IFormField> collection && collection.Contains(formField))
                collection.Remove(formField);
            formField.SetToDefaultValue();
            ChipRemovedCommand?.Execute(formField);
        }

        private Color GetEbBackgroundColor()
        {
            // Throws if the application resources lack this key or hold a non-Color value.
            return (Color) Application.Current.Resources["EbBackgroundColor"];
        }
    }
}
