/*
 * Maps a Relatie model to and from a form of editable fields, where each property is a named field
 * read and written through the base Form accessors. UpdateForm fills the fields from a Relatie,
 * and when fromKvkSearch is set it fills only the company, the KvK number and the establishment
 * address. UpdateRelatie writes the field values back onto a Relatie. Picker fields hold enum
 * members as their decimal number in text and the ledger account as its integer id, so the two
 * methods convert in opposite directions and must stay in step. The post-address checkbox, the
 * SEPA fields and the company-only fields follow rules, so the mapping is not a plain copy.
 */
using System;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    public class RelatieForm : Form
    {
        /// <summary>
        /// Public length limits per field and the range 0 to 99999 for BetalingsTermijnDagen;
        /// UpdateRelatie and UpdateForm copy values without applying them.
        /// </summary>
        public const int
            CodeMaxLength = 15,
            BedrijfMaxLength = 100,
            KvkMaxLength = 15,
            EmailMaxLength = 150,
            BicMaxLength = 20,
            MaxLength50 = 50,
            MaxLengthCustomFields = 100,
            NotitieMaxLength = 40000,
            MaxValueBetalingsTemrijn = 99999,
            MinValueBetalingsTermijn = 0;

        #region Algemeen

        /// <summary>
        /// The selected item's Id is a BedrijfParticulier member written as its decimal number;
        /// UpdateRelatie parses it back and UpdateForm selects by it.
        /// </summary>
        public PickerFormField BedrijfOfParticulier
        {
            get => GetPickerFormField(nameof(BedrijfOfParticulier));
            set => SetFormField(value);
        }

        public FormField<string> Code
        {
            get => GetFormField<string>(nameof(Code));
            set => SetFormField(value);
        }

        public FormField<string> Bedrijf
        {
            get => GetFormField<string>(nameof(Bedrijf));
            set => SetFormField(value);
        }

        public FormField<bool> Inactief
        {
            get => GetFormField<bool>(nameof(Inactief));
            set => SetFormField(value);
        }

        public FormField<string> KvkNummer
        {
            get => GetFormField<string>(nameof(KvkNummer));
            set => SetFormField(value);
        }

        public FormField<string> Contactpersoon
        {
            get => GetFormField<string>(nameof(Contactpersoon));
            set => SetFormField(value);
        }

        public PickerFormField Geslacht
        {
            get => GetPickerFormField(nameof(Geslacht));
            set => SetFormField(value);
        }

        public FormField<string> Aanhef
        {
            get => GetFormField<string>(nameof(Aanhef));
            set => SetFormField(value);
        }

        public FormField<string> VestigingsAdresAdres
        {
            get => GetFormField<string>(nameof(VestigingsAdresAdres));
            set => SetFormField(value);
        }

        public FormField<string> VestigingsAdresPostcode
        {
            get => GetFormField<string>(nameof(VestigingsAdresPostcode));
            set => SetFormField(value);
        }

        public FormField<string> VestigingsAdresPlaats
        {
            get => GetFormField<string>(nameof(VestigingsAdresPlaats));
            set => SetFormField(value);
        }

        public FormField<string> VestigingsAdresLand
        {
            get => GetFormField<string>(nameof(VestigingsAdresLand));
            set => SetFormField(value);
        }

        /// <summary>
        /// When true, UpdateRelatie ignores the PostAdres fields and copies the establishment
        /// address into the post address; UpdateForm works this flag out by comparing both
        /// addresses.
        /// </summary>
        public FormField<bool> PostAdresIsVestigingsAdres
        {
            get => GetFormField<bool>(nameof(PostAdresIsVestigingsAdres));
            set => SetFormField(value);
        }

        public FormField<string> PostAdresAdres
        {
            get => GetFormField<string>(nameof(PostAdresAdres));
            set => SetFormField(value);
        }

        public FormField<string> PostAdresPostcode
        {
            get => GetFormField<string>(nameof(PostAdresPostcode));
            set => SetFormField(value);
        }

        public FormField<string> PostAdresPlaats
        {
            get => GetFormField<string>(nameof(PostAdresPlaats));
            set => SetFormField(value);
        }

        public FormField<string> PostAdresLand
        {
            get => GetFormField<string>(nameof(PostAdresLand));
            set => SetFormField(value);
        }

        public FormField<string> Telefoonnummer
        {
            get => GetFormField<string>(nameof(Telefoonnummer));
            set => SetFormField(value);
        }

        public FormField<string> MobielNummer
        {
            get => GetFormField<string>(nameof(MobielNummer));
            set => SetFormField(value);
        }

        public FormField<string> FaxNummer
        {
            get => GetFormField<string>(nameof(FaxNummer));
            set => SetFormField(value);
        }

        public FormField<string> Email
        {
            get => GetFormField<string>(nameof(Email));
            set => SetFormField(value);
        }

        public FormField<string> EmailFacturen
        {
            get => GetFormField<string>(nameof(EmailFacturen));
            set => SetFormField(value);
        }

        public FormField<string> EmailHerinneringen
        {
            get => GetFormField<string>(nameof(EmailHerinneringen));
            set => SetFormField(value);
        }

        public FormField<string> Website
        {
            get => GetFormField<string>(nameof(Website));
            set => SetFormField(value);
        }

        public FormField<string> Iban
        {
            get => GetFormField<string>(nameof(Iban));
            set => SetFormField(value);
        }

        public FormField<string> Bic
        {
            get => GetFormField<string>(nameof(Bic));
            set => SetFormField(value);
        }

        /// <summary>
        /// Controls the three SEPA fields below: UpdateRelatie writes them only while this is true.
        /// </summary>
        public FormField<bool> HasSepaMachtiging
        {
            get => GetFormField<bool>(nameof(HasSepaMachtiging));
            set => SetFormField(value);
        }

        public PickerFormField SepaMachtigingSoort
        {
            get => GetPickerFormField(nameof(SepaMachtigingSoort));
            set => SetFormField(value);
        }

        public FormField<string> SepaMachtigingId
        {
            get => GetFormField<string>(nameof(SepaMachtigingId));
            set => SetFormField(value);
        }

        public DateFormField SepaMachtigingDatumOndertekening
        {
            get => GetDateFormField(nameof(SepaMachtigingDatumOndertekening));
            set => SetFormField(value);
        }

        public FormField<string> BtwNummer
        {
            get => GetFormField<string>(nameof(BtwNummer));
            set => SetFormField(value);
        }

        public FormField<string> Soort
        {
            get => GetFormField<string>(nameof(Soort));
            set => SetFormField(value);
        }

        /// <summary>
        /// The item Id must be integer text, because UpdateRelatie parses it with int.Parse;
        /// UpdateForm builds this item from the stored id and description.
        /// </summary>
        public QueryablePickerFormField StandaardGrootboekRekening
        {
            get => GetQueryablePickerFormField(nameof(StandaardGrootboekRekening));
            set => SetFormField(value);
        }

        /// <summary>
        /// Nullable, so an empty field stays null on the Relatie instead of becoming zero.
        /// </summary>
        public FormField<int?> BetalingsTermijnDagen
        {
            get => GetFormField<int?>(nameof(BetalingsTermijnDagen));
            set => SetFormField(value);
        }

        public FormField<bool> MenhAllowMail
        {
            get => GetFormField<bool>(nameof(MenhAllowMail));
            set => SetFormField(value);
        }

        public FormField<bool> MenhAllowHerken
        {
            get => GetFormField<bool>(nameof(MenhAllowHerken));
            set => SetFormField(value);
        }

        public FormField<string> Notitie
        {
            get => GetFormField<string>(nameof(Notitie));
            set => SetFormField(value);
        }
        
        public FormField<bool> GeenEmail
        {
            get => GetFormField<bool>(nameof(GeenEmail));
            set => SetFormField(value);
        }

        #endregion Algemeen

        /// <summary>
        /// Copies every field value onto relatie and turns picker ids back into enums and ints;
        /// isLid marks the relatie as a member, and a member is always written as active. It reads
        /// only form state and writes only to the given object.
        /// </summary>
        public void UpdateRelatie(Relatie relatie, bool isLid)
        {
            // An empty picker, or an Id that Enum.TryParse rejects, falls back to Bedrijf;
            // Enum.TryParse also accepts numeric text outside the defined members and stores it as
            // is.
            relatie.BedrijfOfParticulier = BedrijfOfParticulier.FormValue != null &&
            Enum.TryParse(BedrijfOfParticulier.FormValue.Id, out BedrijfParticulier soort)
                ? soort
                : BedrijfParticulier.Bedrijf;
            relatie.Code = Code.FormValue;
            relatie.Bedrijf = Bedrijf.FormValue;
            relatie.Contactpersoon = Contactpersoon.FormValue;
            // Unlike BedrijfOfParticulier, an unset or unparsable gender becomes null rather than
            // a default member.
            relatie.Geslacht = Geslacht.FormValue != null && Enum.TryParse(Geslacht.FormValue.Id, out Geslacht geslacht) ? geslacht : (Geslacht?)null;
            relatie.Aanhef = Aanhef.FormValue;
            relatie.Adres = VestigingsAdresAdres.FormValue;
            relatie.Postcode = VestigingsAdresPostcode.FormValue;
            relatie.Plaats = VestigingsAdresPlaats.FormValue;
            relatie.Land = VestigingsAdresLand.FormValue;
            // Leden kan je niet inactief maken
            relatie.Inactief = !isLid && Inactief.FormValue;

            // With the box ticked, the separate post-address fields are ignored even if they still
            // hold text, and the establishment address is copied into all four post-address
            // properties.
            if (PostAdresIsVestigingsAdres.FormValue)
            {
                relatie.PostAdresAdres = VestigingsAdresAdres.FormValue;
                relatie.PostAdresPostcode = VestigingsAdresPostcode.FormValue;
                relatie.PostAdresPlaats = VestigingsAdresPlaats.FormValue;
                relatie.PostAdresLand = VestigingsAdresLand.FormValue;
            }
            else
            {
                relatie.PostAdresAdres = PostAdresAdres.FormValue;
                relatie.PostAdresPostcode = PostAdresPostcode.FormValue;
                relatie.PostAdresPlaats = PostAdresPlaats.FormValue;
                relatie.PostAdresLand = PostAdresLand.FormValue;
            }

            relatie.Telefoonnummer = Telefoonnummer.FormValue;
            relatie.MobielNummer = MobielNummer.FormValue;
            relatie.FaxNummer = FaxNummer.FormValue;
            relatie.Email = Email.FormValue;
            relatie.EmailFacturen = EmailFacturen.FormValue;
            relatie.EmailHerinneringen = EmailHerinneringen.FormValue;
            relatie.Website = Website.FormValue;
            relatie.Iban = Iban.FormValue;
            relatie.Bic = Bic.FormValue;
            relatie.HasSepaMachtiging = HasSepaMachtiging.FormValue;

            // When false, the stored SEPA date, id and soort keep their old values on relatie;
            // only HasSepaMachtiging itself becomes false.
            if (HasSepaMachtiging.FormValue)
            {
                relatie.SepaMachtigingDatumOndertekening = SepaMachtigingDatumOndertekening.FormValue;
                relatie.SepaMachtigingId = SepaMachtigingId.FormValue;
                relatie.SepaMachtigingSoort = SepaMachtigingSoort.FormValue != null &&
                Enum.TryParse(SepaMachtigingSoort.FormValue.Id, out SepaMachtigingSoort soortMachtiging)
                    ? soortMachtiging
                    : (SepaMachtigingSoort?)null;
            }

            // Reads relatie.BedrijfOfParticulier, which is set at the top of this method, so that
            // assignment must stay first; for a particulier both numbers become null even if their
            // fields hold text.
            relatie.KvkNummer = relatie.BedrijfOfParticulier == BedrijfParticulier.Bedrijf ? KvkNummer.FormValue : null;
            relatie.BtwNummer = relatie.BedrijfOfParticulier == BedrijfParticulier.Bedrijf ? BtwNummer.FormValue : null;
            relatie.Soort = Soort.FormValue;
            // Throws FormatException when the chosen item's Id is not integer text; with no
            // choice, both the id and the description become null.
            relatie.StandaardGrootboekRekeningId = StandaardGrootboekRekening.FormValue != null ? int.Parse(StandaardGrootboekRekening.FormValue.Id) : (int?)null;
            relatie.StandaardGrootboekRekeningOmschrijving = StandaardGrootboekRekening.FormValue?.DisplayName;
            relatie.BetalingstermijnDagen = BetalingsTermijnDagen.FormValue;
            relatie.MenHAllowHerken = MenhAllowHerken.FormValue;
            relatie.MenHAllowMail = MenhAllowMail.FormValue;
            relatie.Notitie = Notitie.FormValue;
            relatie.GeenEmail = GeenEmail.FormValue;
        }

        /// <summary>
        /// Loads relatie into the fields. With fromKvkSearch true it sets only the company name,
        /// the KvK number and the establishment address, and returns early; every other field keeps
        /// its current value.
        /// </summary>
        public void UpdateForm(Relatie relatie, bool fromKvkSearch)
        {
            Bedrijf.FormValue = relatie.Bedrijf;
            KvkNummer.FormValue = relatie.KvkNummer;
            VestigingsAdresAdres.FormValue = relatie.Adres;
            VestigingsAdresPostcode.FormValue = relatie.Postcode;
            VestigingsAdresPlaats.FormValue = relatie.Plaats;
            VestigingsAdresLand.FormValue = relatie.Land;

            if (fromKvkSearch)
            {
                return;
            }

            // An enum member is selected by its decimal number, so a member with value 1 becomes
            // "1", the same text UpdateRelatie parses back.
            BedrijfOfParticulier.SetSelectedById(((int) relatie.BedrijfOfParticulier).ToString("D"), true);
            Code.FormValue = relatie.Code;
            Contactpersoon.FormValue = relatie.Contactpersoon;
            // A null Geslacht passes null as the id.
            Geslacht.SetSelectedById(relatie.Geslacht?.ToString("D"), true);
            Aanhef.FormValue = relatie.Aanhef;
            Inactief.FormValue = relatie.Inactief;
            PostAdresAdres.FormValue = relatie.PostAdresAdres;
            PostAdresPostcode.FormValue = relatie.PostAdresPostcode;
            PostAdresPlaats.FormValue = relatie.PostAdresPlaats;
            PostAdresLand.FormValue = relatie.PostAdresLand;

            // Calls the local function at the end of this method. It is true only when all four
            // address parts match, so two fully null addresses count as equal and the box is
            // ticked.
            PostAdresIsVestigingsAdres.FormValue = postAdresIsVestigingsAdres();

            Telefoonnummer.FormValue = relatie.Telefoonnummer;
            MobielNummer.FormValue = relatie.MobielNummer;
            FaxNummer.FormValue = relatie.FaxNummer;
            Email.FormValue = relatie.Email;
            EmailFacturen.FormValue = relatie.EmailFacturen;
            EmailHerinneringen.FormValue = relatie.EmailHerinneringen;
            Website.FormValue = relatie.Website;
            Iban.FormValue = relatie.Iban;
            Bic.FormValue = relatie.Bic;
            HasSepaMachtiging.FormValue = relatie.HasSepaMachtiging;
            SepaMachtigingDatumOndertekening.FormValue = relatie.SepaMachtigingDatumOndertekening;
            SepaMachtigingId.FormValue = relatie.SepaMachtigingId;

            // A missing soort clears the picker directly instead of selecting by a null id.
            if (relatie.SepaMachtigingSoort.HasValue)
            {
                SepaMachtigingSoort.SetSelectedById(relatie.SepaMachtigingSoort.Value.ToString("D"), true);
            }
            else
            {
                SepaMachtigingSoort.FormValue = null;
            }

            KvkNummer.FormValue = relatie.KvkNummer;
            BtwNummer.FormValue = relatie.BtwNummer;
            Soort.FormValue = relatie.Soort;
            // Rebuilds the picker item from the stored id and description; an id of 4010 becomes
            // "4010", which int.Parse in UpdateRelatie turns back into 4010.
            StandaardGrootboekRekening.FormValue = !relatie.StandaardGrootboekRekeningId.HasValue
                ? null
                : new PickerItem
                {
                    DisplayName = relatie.StandaardGrootboekRekeningOmschrijving,
                    Id = relatie.StandaardGrootboekRekeningId.Value.ToString()
                };
            BetalingsTermijnDagen.FormValue = relatie.BetalingstermijnDagen;
            MenhAllowHerken.FormValue = relatie.MenHAllowHerken;
            MenhAllowMail.FormValue = relatie.MenHAllowMail;
            Notitie.FormValue = relatie.Notitie;
            GeenEmail.FormValue = relatie.GeenEmail;
            
            // This local function is declared after its use above, which C# allows; string ==
            // compares by value, and null equals only null.
            bool postAdresIsVestigingsAdres() => relatie.Adres == relatie.PostAdresAdres &&
                                                 relatie.Postcode == relatie.PostAdresPostcode &&
                                                 relatie.Plaats == relatie.PostAdresPlaats &&
                                                 relatie.Land == relatie.PostAdresLand;
        }
    }
}
