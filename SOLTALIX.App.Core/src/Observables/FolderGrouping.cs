/*
 * Groups folder items into an observable collection that also serves as a LINQ grouping, so a list
 * can show one header per group. A group is built from a single item, whose date is taken without
 * its time part, or from a list given with a date, a title or neither.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Observables
{
    public class FolderGrouping : MvvmCross.ViewModels.MvxObservableCollection<IFolderItem>, System.Linq.IGrouping<string, IFolderItem>
    {
        /// <summary>
        /// Key uses the default text of Datum, so it is an empty string for any group without a
        /// date, even one that has a Title.
        /// </summary>
        public string Key => $"{Datum}";

        public DateTimeOffset? Datum { get; set; }

        public string Title { get; set; }

        public string Header
        {
            get
            {
                // Header prefers the date, formatted as day-month-year, and only falls back to
                // Title when Datum is null.
                if (Datum != null)
                {
                    return Datum?.ToString("dd-MM-yyyy");
                }

                return Title;
            }
        }

        public FolderGrouping(IFolderItem item) : base(new[] { item })
        {
            Datum = item.Datum?.Date;
        }

        public FolderGrouping(IEnumerable<IFolderItem> items) : base(items)
        {
        }

        public FolderGrouping(DateTimeOffset? datum, IEnumerable<IFolderItem> items) : base(items)
        {
            Datum = datum;
        }

        public FolderGrouping(string title, IEnumerable<IFolderItem> items) : base(items)
        {
            Title = title;
        }
    }
}
