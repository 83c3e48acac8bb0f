// Stands in for the enums, event arguments and helper views of Syncfusion.ListView.XForms
// (Syncfusion, paid licence).
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum LoadMoreOption
    {
        None,
        Manual,
        Auto,
        AutoOnScroll
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    /// <summary>In the order of Xamarin.Forms.ScrollToPosition, so one casts to the other.</summary>
    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class ItemSelectionChangingEventArgs : ItemSelectionChangedEventArgs
    {
        public ItemSelectionChangingEventArgs(IList<object> addedItems, IList<object> removedItems)
            : base(addedItems, removedItems)
        {
        }

        /// <summary>Set to keep the selection as it is.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>The busy indicator at the end of the list while more items load.</summary>
    public class LoadMoreIndicator : ActivityIndicator
    {
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    /// <summary>Holds the rows of an SfListView: group headers and item views, in display order.</summary>
    public class VisualContainer : StackLayout
    {
        public VisualContainer()
        {
            Spacing = 0;
        }
    }
}
