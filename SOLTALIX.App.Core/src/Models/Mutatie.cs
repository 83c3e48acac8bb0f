using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Booking (journal entry) of one MutatieSoort, stored in LiteDB under Id; the form fields carry
    /// the attributes, each picker naming the property that holds its display text.
    /// </summary>
    public class Mutatie
    {
        [BsonId(false)] public long Id { get; set; }
        public int MutatieNummer { get; set; }
        public MutatieSoort Soort { get; set; }
        public string ShortMutatieSoortDisplayValue { get; set; }

        [FormField] public DateTime? Datum { get; set; }
        [FormField] public string Omschrijving { get; set; }
        [FormField] public string Boekstuk { get; set; }
        [FormField] public string FactuurNummer { get; set; }
        [FormField] public int? TermijnInDagen { get; set; }

        [QueryPickerFormField(nameof(GrootboekRekeningOmschrijving))]
        public int? GrootboekRekeningId { get; set; }
        public string GrootboekRekeningCode { get; set; }
        public string GrootboekRekeningOmschrijving { get; set; }

        [QueryPickerFormField(nameof(GrootboekTegenrekeningOmschrijving))]
        public int? GrootboekTegenrekeningId { get; set; }
        public string GrootboekTegenrekeningOmschrijving { get; set; }

        [QueryPickerFormField(nameof(RelatieNaam))]
        public int? RelatieId { get; set; }
        public string RelatieNaam { get; set; }

        public int? BestandKoppelId { get; set; }
        public InclusiefExclusiefBtw InclusiefExclusiefBtw { get; set; }
        public double Bedrag { get; set; }
        public double TotaalBedrag { get; set; }

        public IList<MutatieRegel> MutatieRegels { get; set; }

        [BsonIgnore]
        public IList<MutatieTotalsPerBtwCode> TotalsRows { get; set; }

        [BsonIgnore]
        public string GrootboekRekeningDisplayValue => string.IsNullOrEmpty(GrootboekRekeningCode)
            ? GrootboekRekeningOmschrijving
            : $"{GrootboekRekeningCode} - {GrootboekRekeningOmschrijving}";
    }

    /// <summary>
    /// Memoriaal booking; IsFactuur marks one that books an invoice on a relatie.
    /// </summary>
    public class Memoriaal : Mutatie
    {
        public bool IsFactuur { get; set; }
    }

    /// <summary>
    /// Totals line of a booking form: the VAT of one code, or (UseBoldText) a total.
    /// </summary>
    public class MutatieTotalsPerBtwCode : ITotalsRow
    {
        public string BtwCodeDisplayName { get; set; }
        public double BtwBedrag { get; set; }
        public double BedragExclusief { get; set; }
        public bool UseBoldText { get; set; }

        public string DisplayName => BtwCodeDisplayName;
        public double TotaalBedrag => BtwBedrag;
    }
}
