using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    public static class RefreshViewExtensions
    {
        /// <summary>
        /// Shows the spinner while the property refreshingProperty of the binding context's
        /// presentationProperty is true, e.g. ("BestandenPresentation", "Refreshing").
        /// </summary>
        public static void BindIsRefreshing(this RefreshView refreshView, string presentationProperty, string refreshingProperty)
        {
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding($"{presentationProperty}.{refreshingProperty}", BindingMode.OneWay));
        }

        public static void UnbindIsRefreshing(this RefreshView refreshView)
        {
            refreshView.RemoveBinding(RefreshView.IsRefreshingProperty);
        }
    }
}
