/*
 * Uren list filter holding a Period, optional Medwerker, project and activity criteria, a filter
 * type, and a sort field and direction.
 */
using SOLTALIX.App.Core.Models.Enums;
using System.ComponentModel;

namespace SOLTALIX.App.Core.Models.Filters
{
    public class UrenFilter : BaseFilter
    {
        public Period Period { get; set; }
        /// <summary>
        /// Each criterion pairs a nullable Id with a string, so a null Id leaves that criterion
        /// unset.
        /// </summary>
        public int? MedewerkerId { get; set; }
        public string Medwerker { get; set; }
        public int? ProjectId { get; set; }
        public string Project { get; set; }
        public int? ActiviteitId { get; set; }
        public string Activiteit { get; set; }
        public UrenFilterType FilterType { get; set; }
        public UrenSortOptions SortBy { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }
}
