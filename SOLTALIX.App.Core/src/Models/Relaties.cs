/*
 * Relatie is a contact record stored in LiteDB by its numeric Id, holding address, contact, bank,
 * SEPA mandate and bookkeeping defaults. Its [BsonIgnore] properties are worked out from stored
 * fields on every read and are never persisted. Custom fields are matched by Index:
 * RelatieCustomField supplies the name and RelatieCustomFieldValue the value for that slot.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Enums;
using LiteDB;
using MvvmCross.UI;

namespace SOLTALIX.App.Core.Models
{
    public class Relatie
    {
        [BsonId] public int Id { get; set; }
        public string Code { get; set; }
        public string Bedrijf { get; set; }


        public string Adres { get; set; }
        public string Postcode { get; set; }
        public string Plaats { get; set; }
        public string Land { get; set; }

        /// <summary>
        /// Joins the two with one space, so if both are null the result is a single space, not an
        /// empty string.
        /// </summary>
        [BsonIgnore] 
        public string PostcodePlaats => Postcode + " " + Plaats;

        public string Email { get; set; }

        /// <summary>
        /// A value made only of whitespace does not count as a phone number.
        /// </summary>
        [BsonIgnore]
        public bool HasPhoneNumber => !string.IsNullOrWhiteSpace(Telefoonnummer) || !string.IsNullOrWhiteSpace(MobielNummer);

        /// <summary>
        /// Email is tested with IsNullOrEmpty, not IsNullOrWhiteSpace, so an email of only spaces
        /// still counts as a contact option.
        /// </summary>
        [BsonIgnore]
        public bool HasContactOptions => HasPhoneNumber || !string.IsNullOrEmpty(Email);

        public string Telefoonnummer { get; set; }
        public string Soort { get; set; }
        public BedrijfParticulier BedrijfOfParticulier { get; set; }

        public string KvkNummer { get; set; }

        public string Contactpersoon { get; set; }
        public Geslacht? Geslacht { get; set; }
        public string Aanhef { get; set; }

        public string PostAdresAdres { get; set; }
        public string PostAdresPostcode { get; set; }
        public string PostAdresPlaats { get; set; }
        public string PostAdresLand { get; set; }
        public string MobielNummer { get; set; }
        public string FaxNummer { get; set; }
        public string EmailFacturen { get; set; }
        public string EmailHerinneringen { get; set; }
        public string Website { get; set; }
        public string Iban { get; set; }
        public string Bic { get; set; }
        public bool HasSepaMachtiging { get; set; }
        public SepaMachtigingSoort? SepaMachtigingSoort { get; set; }
        public string SepaMachtigingId { get; set; }
        public DateTime? SepaMachtigingDatumOndertekening { get; set; }

        public string BtwNummer { get; set; }

        public int? StandaardGrootboekRekeningId { get; set; }

        public int? BetalingstermijnDagen { get; set; }

        public bool MenHAllowMail { get; set; }

        public bool MenHAllowHerken { get; set; }

        public bool Inactief { get; set; }

        public string StandaardGrootboekRekeningOmschrijving { get; set; }

        public string Notitie { get; set; }

        public bool GeenEmail { get; set; }

        public IList<RelatieCustomFieldValue> CustomFieldValues { get; set; }

        public IList<MailingLijst> Mailinglijsten { get; set; }

        public bool HasCompleteDetails { get; set; }

        /// <summary>
        /// This is always the negation of GeenEmail and has no setter of its own.
        /// </summary>
        [BsonIgnore]
        public bool Nieuwsbrieven => !GeenEmail;
    }

    /// <summary>
    /// The Index links this name to the RelatieCustomFieldValue with the same Index.
    /// </summary>
    public class RelatieCustomField
    {
        public string Name { get; set; }
        public int Index { get; set; }
    }

    public class RelatieCustomFieldValue
    {
        public int Index { get; set; }
        public string Value { get; set; }
    }
}
