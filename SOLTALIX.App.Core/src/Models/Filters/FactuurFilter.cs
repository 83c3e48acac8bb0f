/*
 * Plain filter models, each saved in LiteDB by a string Key that they inherit from BaseFilter,
 * holding the criteria and sort choices for one list screen (invoices, members, journal entries,
 * quotes, open items). FactuurFilter, MutatieFilter and OpenPostenFilter each keep a picker
 * selection and its parsed numeric RelatieId together. OffertesFilter instead pairs each id with a
 * display string through form attributes. Period holds an optional date range, and
 * GetBoekjaarPeriod works out the financial year that contains a given day, for both calendar and
 * offset years.
 */
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using System;
using System.ComponentModel;
using LiteDB;

namespace SOLTALIX.App.Core.Models.Filters
{
    /// <summary>
    /// Key is the LiteDB document id, so saving a filter under a Key it already has replaces the
    /// stored document.
    /// </summary>
    public class BaseFilter
    {
        [BsonId]
        public string Key { get; set; }
    }

    public class FactuurFilter : BaseFilter
    {
        private PickerItem _relatie;
        public Period Period { get; set; }

        public double? BedragVan { get; set; }

        public double? BedragTot { get; set; }

        public string FactuurnummerVan { get; set; }

        public string FactuurnummerTot { get; set; }

        public string TrefwoordRegels { get; set; }

        public string MachtigingsKenmerk { get; set; }

        public bool AutomatischeIncasso { get; set; }

        public FactuurSortOptions SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }

        public int? RelatieId { get; set; }

        public PickerItem Relatie
        {
            get => _relatie;
            // The field is assigned before RelatieId is parsed. A null picker clears RelatieId,
            // and an Id of "42" gives 42. A null or non-numeric Id makes int.Parse throw after
            // _relatie has already changed, which leaves RelatieId holding its old value. Setting
            // RelatieId directly does not update Relatie.
            set
            {
                _relatie = value;
                RelatieId = _relatie == null ? default(int?) : int.Parse(_relatie?.Id);
            }
        }
    }

    public class LedenFilter : BaseFilter
    {
        public LedenActiveType LedenActiveType { get; set; }
        public string SearchTerm { get; set; }

        public RelatieSortOptions SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public class MutatieFilter : BaseFilter
    {
        private PickerItem _relatie;

        public Period Period { get; set; }


        public double? MutatieNummerVan { get; set; }

        public double? MutatieNummerTot { get; set; }

        public double? BedragVan { get; set; }

        public double? BedragTot { get; set; }

        public MutatieSoort? Soort { get; set; }

        public int? RelatieId { get; set; }

        public PickerItem Relatie
        {
            get => _relatie;
            // Works the same way as FactuurFilter.Relatie: null clears RelatieId, and any other
            // value must carry a numeric Id string.
            set
            {
                _relatie = value;
                RelatieId = _relatie == null ? default(int?) : int.Parse(_relatie?.Id);
            }
        }

        public string BtwCode { get; set; }

        public string FactuurNummer { get; set; }

        public string Omschrijving { get; set; }

        public string Boekstuk { get; set; }

        public MutatieSortOptions SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public class OffertesFilter : BaseFilter
    {
        [FormField(GroupHeaderKey = "Datum")]
        public Period DatumPeriod { get; set; }

        [FormField(GroupHeaderKey = "Vervaldatum")]
        public Period VervaldatumPeriod { get; set; }

        public OfferteSortOptions SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Each picker attribute names a string property of this class, so every id below
        /// (BehandelGebruikerId, RelatieId, StatusId) sits next to the name property given in its
        /// attribute.
        /// </summary>
        [PickerFormField("BehandelGebruikerNaam", GroupHeaderKey = "", LabelKey = "BehandelGebruikerNaam")]
        public int? BehandelGebruikerId { get; set; }

        [QueryPickerFormField("RelatieNaam")]
        public int? RelatieId { get; set; }

        [PickerFormField("StatusDisplayName")]
        public int? StatusId { get; set; }

        public string BehandelGebruikerNaam { get; set; }
        
        public string RelatieNaam { get; set; }

        public string StatusDisplayName { get; set; }
    }

    public class OpenPostenFilter : BaseFilter
    {
        private PickerItem _relatie;
        public DateTime? Per { get; set; }
        
        public int? RelatieId { get; set; }

        public PickerItem Relatie
        {
            get => _relatie;
            // Works the same way as FactuurFilter.Relatie: null clears RelatieId, and any other
            // value must carry a numeric Id string.
            set
            {
                _relatie = value;
                RelatieId = _relatie == null ? default(int?) : int.Parse(_relatie?.Id);
            }
        }

        public bool IncludePaid { get; set; }

        public OpenPostenSortOptions SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// Either end may be null, which leaves that side of the range open.
    /// </summary>
    public class Period
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public static Period GetBoekjaarPeriod(GebrokenBoekjaar gebrokenBoekjaar, DateTime? dateTime = null)
        {
            // A caller-supplied dateTime is used as it is. Only the DateTime.Today fallback goes
            // through ToUtcDate.
            var today = dateTime ?? DateTime.Today.ToUtcDate();

            // With no offset year configured, the period runs from 1 January of today's year to
            // whatever LastDayOfYear returns for today.
            if (gebrokenBoekjaar == null)
            {
                return new Period { StartDate = new DateTime(today.Year, 1, 1).ToUtcDate(), EndDate = today.LastDayOfYear().ToUtcDate() };
            }

            // new DateTime throws if Maand and Dag do not form a valid date in that year.
            var startDate = new DateTime(today.Year, gebrokenBoekjaar.Maand, gebrokenBoekjaar.Dag).ToUtcDate();

            // If this year's start day is still ahead of today, the current financial year began
            // last year. With Maand 7 and Dag 1 and today in March, the start moves back to 1 July
            // of the previous year.
            if (startDate > today)
            {
                startDate = new DateTime(today.Year - 1, gebrokenBoekjaar.Maand, gebrokenBoekjaar.Dag).ToUtcDate();
            }

            // The end is one day before the next start, so that example ends on 30 June of the
            // current year.
            var endDate = startDate.AddYears(1).AddDays(-1);

            return new Period { StartDate = startDate, EndDate = endDate };
        }
    }


}
