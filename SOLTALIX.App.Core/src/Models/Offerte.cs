using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Quote, stored in LiteDB under Id with its lines, progress notes (Voortgang) and
    /// appointments (Agenda); the form fields carry the attributes, each picker naming the property
    /// that holds its display text.
    /// </summary>
    public class Offerte
    {
        [BsonId(false)] public int Id { get; set; }

        [FormField] public string OfferteNummer { get; set; }

        [PickerFormField(nameof(StatusDisplayName))]
        public int StatusId { get; set; }
        public string StatusDisplayName { get; set; }

        [PickerFormField(nameof(BehandelGebruikerNaam))]
        public int BehandelGebruikerId { get; set; }
        public string BehandelGebruikerNaam { get; set; }

        [QueryPickerFormField(nameof(RelatieNaam))]
        public int RelatieId { get; set; }
        public string RelatieNaam { get; set; }

        [FormField] public string Kenmerk { get; set; }
        [FormField] public DateTime Datum { get; set; }
        [FormField] public DateTime Vervaldatum { get; set; }

        [PickerFormField(nameof(SjabloonNaam))]
        public int SjabloonId { get; set; }
        public string SjabloonNaam { get; set; }

        [FormField] public string NotitieIntern { get; set; }
        [FormField] public string NotitiePubliek { get; set; }

        public DateTime? AanmaakDatum { get; set; }
        public string AanmaakGebruikerNaam { get; set; }

        public InclusiefExclusiefBtw InclusiefExclusiefBtw { get; set; }
        public double? BedragExclusief { get; set; }
        public double? BedragInclusief { get; set; }

        public IList<ProductDienstRegel> OfferteRegels { get; set; } = new List<ProductDienstRegel>();
        public IList<ITotalsRow> TotalsRows { get; set; }
        public IList<OfferteVoortgang> Voortgang { get; set; }
        public IList<OfferteAfspraak> Agenda { get; set; }

        public bool HasCompleteDetails { get; set; }
    }

    /// <summary>
    /// Progress note on a quote.
    /// </summary>
    public class OfferteVoortgang
    {
        public int Id { get; set; }

        [PickerFormField(nameof(VoortgangsoortNaam))]
        public int VoortgangsoortId { get; set; }
        public string VoortgangsoortNaam { get; set; }

        [FormField] public string Onderwerp { get; set; }
        [FormField] public string Body { get; set; }
        public DateTime Datum { get; set; }
    }

    /// <summary>
    /// Appointment on a quote with the employee it is planned for; AfgehandeldDatum is set once
    /// it has been dealt with.
    /// </summary>
    public class OfferteAfspraak
    {
        public int Id { get; set; }
        [FormField] public string Onderwerp { get; set; }
        [FormField] public string Body { get; set; }

        [PickerFormField(nameof(Medewerker))]
        public int MedewerkerId { get; set; }
        public string Medewerker { get; set; }

        [FormField] public DateTime Datum { get; set; }
        [FormField] public DateTime? AfgehandeldDatum { get; set; }
    }
}
