using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Sales invoice, stored in LiteDB under Id; a list entry has only the header fields, and
    /// HasCompleteDetails marks an entry that also holds the lines, totals and extra data.
    /// </summary>
    public class Factuur
    {
        [BsonId(false)] public int Id { get; set; }
        public string FactuurNummer { get; set; }
        public DateTime? FactuurDatum { get; set; }
        public int RelatieId { get; set; }
        public string RelatieNaam { get; set; }
        public string Kenmerk { get; set; }
        public int BetalingsTermijn { get; set; }
        public string FactuurTekst { get; set; }
        public int FactuurSjabloonId { get; set; }
        public string FactuurSjabloonNaam { get; set; }
        public InclusiefExclusiefBtw InclusiefExclusiefBtw { get; set; }
        public double? BedragExclusief { get; set; }
        public double? BedragInclusief { get; set; }
        public DateTime? Verwerkt { get; set; }
        public bool VerwerkenInBoekhouding { get; set; }
        public bool Incasseren { get; set; }
        public bool Printen { get; set; }
        public bool Emailen { get; set; }
        public int PrintCount { get; set; }
        public int MailCount { get; set; }

        public IList<ProductDienstRegel> FactuurRegels { get; set; }
        public IList<ITotalsRow> TotalsRows { get; set; }
        public FactuurIncassoGegevens IncassoGegevens { get; set; }
        public FactuurBoekhoudGegevens BoekhoudGegevens { get; set; }

        public bool HasCompleteDetails { get; set; }

        /// <summary>
        /// The print and mail icons show once the invoice was sent that way or is still to be.
        /// </summary>
        [BsonIgnore]
        public bool PrintIconVisible => Printen || PrintCount > 0;

        [BsonIgnore]
        public bool MailIconVisible => Emailen || MailCount > 0;
    }

    /// <summary>
    /// The SEPA direct-debit mandate an invoice is collected with.
    /// </summary>
    public class FactuurIncassoGegevens
    {
        public string Naam { get; set; }
        public string Plaats { get; set; }
        public string Iban { get; set; }
        public string MachtigingKenmerk { get; set; }
        public SepaMachtigingSoort MachtigingSoort { get; set; }
        public DateTime? DatumOndertekening { get; set; }
        public string OmschrijvingRegel1 { get; set; }
        public string OmschrijvingRegel2 { get; set; }
        public string OmschrijvingRegel3 { get; set; }
    }

    /// <summary>
    /// How an invoice is booked: the debtors account and the description of the booking.
    /// </summary>
    public class FactuurBoekhoudGegevens
    {
        public int DebiteurenRekeningId { get; set; }
        public string MutatieOmschrijving { get; set; }
    }

    /// <summary>
    /// Amounts of one VAT code on an invoice; as a totals row it shows the VAT amount.
    /// </summary>
    public class FactuurTotalsPerBtwCode : ITotalsRow
    {
        public string BtwCode { get; set; }
        public string BtwCodeDisplayName { get; set; }
        public double BedragExclusief { get; set; }
        public double BtwBedrag { get; set; }

        [BsonIgnore]
        public string DisplayName => BtwCodeDisplayName;

        [BsonIgnore]
        public double TotaalBedrag => BtwBedrag;

        [BsonIgnore]
        public bool UseBoldText => false;
    }

    /// <summary>
    /// Invoice settings of the administratie.
    /// </summary>
    public class FactuurSettings
    {
        public bool HasStandaardFacturen { get; set; }
        public int FactuurItemLimit { get; set; }
    }
}
