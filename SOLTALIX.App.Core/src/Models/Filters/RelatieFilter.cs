/*
 * Relatie list filter holding a free-text search term, a RelatieSortOptions sort field and a sort
 * direction.
 */
using SOLTALIX.App.Core.Models.Enums;
using System.ComponentModel;

namespace SOLTALIX.App.Core.Models.Filters
{
    public class RelatieFilter : BaseFilter
    {
        public string SearchTerm { get; set; }
        public RelatieSortOptions SortBy { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }
}
