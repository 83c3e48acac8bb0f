// Stands in for part of Syncfusion's Syncfusion.Core.XForms: how the stand-in controls follow
// the collections they are given.
using System.Collections.Specialized;

namespace Syncfusion.XForms
{
    internal static class CollectionEvents
    {
        /// <summary>Moves a CollectionChanged handler from the old collection to the new one.</summary>
        internal static void Move(object oldValue, object newValue, NotifyCollectionChangedEventHandler handler)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= handler;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += handler;
            }
        }
    }
}
