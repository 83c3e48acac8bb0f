/*
 * Gives a view model two commands through OneWayToSource bindings: one scrolls to the control
 * showing a given form field, the other scrolls to the end. Both commands are created the first
 * time the binding context changes and are then pushed to the bound properties. Scrolling to a
 * field searches the content layout tree for a control implementing IFormControl whose FormField
 * is that exact field. If no control matches, it scrolls back to the top.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    public class FormScrollView : ScrollView
    {
        /// <summary>
        /// OneWayToSource means this control supplies the command and the view model receives it
        /// and invokes it.
        /// </summary>
        public static readonly BindableProperty ScrollToCommandProperty = BindableProperty.Create(nameof(ScrollToCommand), typeof(IMvxCommand<IFormField>), typeof(FormScrollView), null, BindingMode.OneWayToSource);

        public IMvxCommand<IFormField> ScrollToCommand
        {
            get => (IMvxCommand<IFormField>)GetValue(ScrollToCommandProperty);
            set => SetValue(ScrollToCommandProperty, value);
        }

        public static readonly BindableProperty ScrollToBottomCommandProperty = BindableProperty.Create(nameof(ScrollToBottomCommand), typeof(IMvxCommand), typeof(FormScrollView), null, BindingMode.OneWayToSource);

        public IMvxCommand ScrollToBottomCommand
        {
            get => (IMvxCommand)GetValue(ScrollToBottomCommandProperty);
            set => SetValue(ScrollToBottomCommandProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Created only when unset, so later binding context changes keep the same command
            // instances.
            if (ScrollToCommand == null)
                ScrollToCommand = new MvxAsyncCommand<IFormField>(item => ScrollToItem(item));

            if (ScrollToBottomCommand == null)
                ScrollToBottomCommand = new MvxAsyncCommand(() => ScrollToBottom());
        }

        private async Task ScrollToBottom()
        {
            await Task.Delay(300);

            // Jumps straight to the end of Content without animation.
            await ScrollToAsync(Content, ScrollToPosition.End, false);
        }

        private async Task ScrollToItem(IFormField item)
        {
            // When Content is not a Layout, the command does nothing.
            if (Content is Layout contentLayout)
            {
                var itemView = GetFormControl(contentLayout, item);

                if (itemView != null)
                    await ScrollToAsync(itemView, ScrollToPosition.MakeVisible, true);
                else
                    await ScrollToAsync(0, 0, true);
            }
        }

        private Element GetFormControl(Layout layout, IFormField item)
        {
            // Direct children are checked first, before descending; IFormField is an interface, so
            // == compares references.
            var element = layout.Children.FirstOrDefault(x => (x as IFormControl)?.FormField == item);
            if (element != null)
                return element;

            // Only layouts that are not form controls themselves are searched, so controls nested
            // inside a form control are never matched; the filter also keeps the Layout cast from
            // failing.
            foreach (Layout child in layout.Children.Where(x => !(x is IFormControl) && x is Layout))
            {
                element = GetFormControl(child, item);
                if (element != null)
                    return element;
            }

            return null;
        }
    }
}
