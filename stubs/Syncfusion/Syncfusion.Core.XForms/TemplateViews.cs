// Stands in for part of Syncfusion's Syncfusion.Core.XForms: how the list, tree and chart
// stand-ins turn a data template into a view.
using Xamarin.Forms;

namespace Syncfusion.XForms
{
    internal static class TemplateViews
    {
        /// <summary>
        /// The view for one item: a DataTemplateSelector picks the template for the item, a
        /// ViewCell gives up its View, and without a template the item's text is shown.
        /// </summary>
        internal static View Create(DataTemplate template, object item, BindableObject container)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, container);
            }
            var content = template?.CreateContent();
            return content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
        }

        /// <summary>The view for one item, bound to it.</summary>
        internal static View CreateBound(DataTemplate template, object item, BindableObject container)
        {
            var view = Create(template, item, container);
            view.BindingContext = item;
            return view;
        }

        /// <summary>The view for a header or footer template, bound like its container; null without a template.</summary>
        internal static View CreateOptional(DataTemplate template, BindableObject container)
        {
            return template == null ? null : Create(template, container.BindingContext, container);
        }
    }
}
