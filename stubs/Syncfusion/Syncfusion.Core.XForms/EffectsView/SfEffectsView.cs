// Stands in for Syncfusion.XForms.EffectsView.SfEffectsView (Syncfusion, paid licence).
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.EffectsView
{
    [Flags]
    public enum SfEffects
    {
        None = 0,
        Highlight = 1,
        Ripple = 2,
        Selection = 4
    }

    /// <summary>
    /// A content view that reacts to touch. A tap (its TapGestureRecognizer) is a touch down
    /// and up: it raises TouchUp and runs TouchUpCommand. A Selection effect stays on after the
    /// touch until Reset(), unless AutoResetEffect includes Selection.
    /// </summary>
    public class SfEffectsView : ContentView
    {
        public static readonly BindableProperty TouchDownEffectsProperty = BindableProperty.Create(
            nameof(TouchDownEffects), typeof(SfEffects), typeof(SfEffectsView), SfEffects.Ripple);

        public static readonly BindableProperty TouchUpEffectsProperty = BindableProperty.Create(
            nameof(TouchUpEffects), typeof(SfEffects), typeof(SfEffectsView), SfEffects.None);

        public static readonly BindableProperty LongPressEffectsProperty = BindableProperty.Create(
            nameof(LongPressEffects), typeof(SfEffects), typeof(SfEffectsView), SfEffects.None);

        public static readonly BindableProperty AutoResetEffectProperty = BindableProperty.Create(
            nameof(AutoResetEffect), typeof(SfEffects), typeof(SfEffectsView), SfEffects.Highlight | SfEffects.Ripple);

        public static readonly BindableProperty TouchUpCommandProperty = BindableProperty.Create(
            nameof(TouchUpCommand), typeof(ICommand), typeof(SfEffectsView));

        public static readonly BindableProperty TouchUpCommandParameterProperty = BindableProperty.Create(
            nameof(TouchUpCommandParameter), typeof(object), typeof(SfEffectsView));

        /// <summary>
        /// This command never runs in this stub, which has no long-press gesture. Syncfusion runs
        /// it when the view is long-pressed.
        /// </summary>
        public static readonly BindableProperty LongPressedCommandProperty = BindableProperty.Create(
            nameof(LongPressedCommand), typeof(ICommand), typeof(SfEffectsView));

        public static readonly BindableProperty LongPressedCommandParameterProperty = BindableProperty.Create(
            nameof(LongPressedCommandParameter), typeof(object), typeof(SfEffectsView));

        public SfEffectsView()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnTouchUp();
            GestureRecognizers.Add(tap);
        }

        public event EventHandler TouchUp;

        public SfEffects TouchDownEffects
        {
            get => (SfEffects)GetValue(TouchDownEffectsProperty);
            set => SetValue(TouchDownEffectsProperty, value);
        }

        public SfEffects TouchUpEffects
        {
            get => (SfEffects)GetValue(TouchUpEffectsProperty);
            set => SetValue(TouchUpEffectsProperty, value);
        }

        public SfEffects LongPressEffects
        {
            get => (SfEffects)GetValue(LongPressEffectsProperty);
            set => SetValue(LongPressEffectsProperty, value);
        }

        /// <summary>The effects that end by themselves when the touch ends.</summary>
        public SfEffects AutoResetEffect
        {
            get => (SfEffects)GetValue(AutoResetEffectProperty);
            set => SetValue(AutoResetEffectProperty, value);
        }

        public ICommand TouchUpCommand
        {
            get => (ICommand)GetValue(TouchUpCommandProperty);
            set => SetValue(TouchUpCommandProperty, value);
        }

        public object TouchUpCommandParameter
        {
            get => GetValue(TouchUpCommandParameterProperty);
            set => SetValue(TouchUpCommandParameterProperty, value);
        }

        public ICommand LongPressedCommand
        {
            get => (ICommand)GetValue(LongPressedCommandProperty);
            set => SetValue(LongPressedCommandProperty, value);
        }

        public object LongPressedCommandParameter
        {
            get => GetValue(LongPressedCommandParameterProperty);
            set => SetValue(LongPressedCommandParameterProperty, value);
        }

        /// <summary>True while a Selection effect is on.</summary>
        public bool IsSelected { get; private set; }

        /// <summary>Ends the effects that are still on.</summary>
        public void Reset()
        {
            IsSelected = false;
        }

        /// <summary>
        /// Here the effects only change IsSelected, and nothing of Highlight, Ripple or Selection
        /// is drawn. Syncfusion shows these effects on the view.
        /// </summary>
        protected virtual void OnTouchUp()
        {
            var selects = ((TouchDownEffects | TouchUpEffects) & SfEffects.Selection) != 0;
            IsSelected = selects && (AutoResetEffect & SfEffects.Selection) == 0;
            TouchUp?.Invoke(this, EventArgs.Empty);
            var command = TouchUpCommand;
            if (command != null && command.CanExecute(TouchUpCommandParameter))
            {
                command.Execute(TouchUpCommandParameter);
            }
        }
    }
}
