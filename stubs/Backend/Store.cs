// Stands in for the app's REST server: the in-memory store, read from the data file and optionally saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    /// <summary>Everything the server knows: starting data from the data file plus what the app posted.</summary>
    public sealed class Store
    {
        private string _statePath;

        public string JwtKey { get; set; }

        public int TokenMinutes { get; set; } = 60;

        public string MinimumVersion { get; set; } = "1.0.0";

        public List<string> ApiVersions { get; set; } = new List<string> { "v4" };

        public int MaxLoginAttempts { get; set; } = 5;

        public int LockoutMinutes { get; set; } = 15;

        public List<UserRow> Users { get; set; } = new List<UserRow>();

        public List<AdministratieData> Administraties { get; set; } = new List<AdministratieData>();

        public List<KvkRow> Kvk { get; set; } = new List<KvkRow>();

        public List<KvkAdresDto> Postcodes { get; set; } = new List<KvkAdresDto>();

        /// <summary>Bank code (IBAN characters 5–8) to BIC.</summary>
        public Dictionary<string, string> BankCodes { get; set; } = new Dictionary<string, string>();

        public List<string> RevokedTokens { get; set; } = new List<string>();

        /// <summary>Mail the server "sends" (two-factor codes, invoices, quotes): kept here, never delivered.</summary>
        public List<MailRow> Outbox { get; set; } = new List<MailRow>();

        public List<FeedbackRow> Feedback { get; set; } = new List<FeedbackRow>();

        public static Store Load(string dataPath, string statePath)
        {
            var path = statePath != null && File.Exists(statePath) ? statePath : dataPath;
            var store = Json.Read<Store>(File.ReadAllText(path));
            store._statePath = statePath;
            return store;
        }

        public void Save()
        {
            if (_statePath != null)
            {
                File.WriteAllText(_statePath, JsonConvert.SerializeObject(this, Formatting.Indented, Json.Lenient));
            }
        }

        public void SendMail(string to, string subject, string body)
        {
            Outbox.Add(new MailRow { Datum = DateTime.UtcNow, Aan = to, Onderwerp = subject, Tekst = body });
            Console.WriteLine($"Mail to {to}: {subject}\n{body}");
        }
    }

    public sealed class UserRow
    {
        public int Id { get; set; }
        public int AbId { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public bool IsSuper { get; set; }
        public bool IsAccountant { get; set; }
        public int AccountantId { get; set; }
        public bool TwoFactor { get; set; }
        public UserSettingDto UserSettings { get; set; }
        public List<int> Administraties { get; set; } = new List<int>();
        public int LastAdministratieId { get; set; }
        public List<PermissieDto> Permissies { get; set; } = new List<PermissieDto>();
        public int FailedLogins { get; set; }
        public DateTime? LockedUntil { get; set; }
        public string TwoFactorCode { get; set; }
        public DateTime? TwoFactorExpires { get; set; }
    }

    /// <summary>One administratie: its reference tables from the data file and the rows the app stored.</summary>
    public sealed class AdministratieData
    {
        public AdministratieInfoDto Info { get; set; }
        public string Bedrijf { get; set; }
        public string Plaats { get; set; }
        public string Email { get; set; }
        public bool UseKostenplaatsen { get; set; }
        public int FactuurItemLimit { get; set; } = 100;
        public int BetalingsTermijn { get; set; } = 30;
        public List<Rekening> Rekeningen { get; set; } = new List<Rekening>();
        public List<BtwCode> BtwCodes { get; set; } = new List<BtwCode>();
        public List<EenheidDto> Eenheden { get; set; } = new List<EenheidDto>();
        public List<KostenplaatsDto> Kostenplaatsen { get; set; } = new List<KostenplaatsDto>();
        public List<EmailSjabloon> EmailSjablonen { get; set; } = new List<EmailSjabloon>();
        public List<Named> FactuurSjablonen { get; set; } = new List<Named>();
        public List<Named> OfferteSjablonen { get; set; } = new List<Named>();
        public List<Named> OfferteStatussen { get; set; } = new List<Named>();
        public List<Named> VoortgangSoorten { get; set; } = new List<Named>();
        public List<Named> MailingLijsten { get; set; } = new List<Named>();
        public List<CustomRelatieFieldDto> CustomFields { get; set; } = new List<CustomRelatieFieldDto>();
        public List<StandaardFactuurDetailsDto> StandaardFacturen { get; set; } = new List<StandaardFactuurDetailsDto>();
        public List<Abonnement> Abonnementen { get; set; } = new List<Abonnement>();
        public List<OpenPostNote> OpenPostNotes { get; set; } = new List<OpenPostNote>();

        public List<Relatie> Relaties { get; set; } = new List<Relatie>();
        public List<Factuur> Facturen { get; set; } = new List<Factuur>();
        public List<Offerte> Offertes { get; set; } = new List<Offerte>();
        public List<Mutatie> Mutaties { get; set; } = new List<Mutatie>();
        public List<ArtikelDto> Artikelen { get; set; } = new List<ArtikelDto>();
        public List<UurDto> Uren { get; set; } = new List<UurDto>();
        public List<ProjectWithUsersDto> Projecten { get; set; } = new List<ProjectWithUsersDto>();
        public List<ActiviteitDto> Activiteiten { get; set; } = new List<ActiviteitDto>();
        public List<DirectoryDto> Directories { get; set; } = new List<DirectoryDto>();
        public List<StoredFile> Files { get; set; } = new List<StoredFile>();
        public Dictionary<string, int> Counters { get; set; } = new Dictionary<string, int>();

        /// <summary>The next free id for a table: past every id used in it, also by rows since deleted.</summary>
        public int NextId<T>(string table, IEnumerable<T> rows, Func<T, long> id)
        {
            var next = (int)Math.Max(Counters.TryGetValue(table, out var counter) ? counter : 0, rows.Select(id).DefaultIfEmpty(0).Max()) + 1;
            Counters[table] = next;
            return next;
        }

        public Rekening Rekening(int? id) => Rekeningen.FirstOrDefault(r => r.Id == id);

        public Relatie Relatie(int? id) => Relaties.FirstOrDefault(r => r.Id == id);

        public BtwCode Btw(string code) => BtwCodes.FirstOrDefault(b => string.Equals(b.Code, code, StringComparison.OrdinalIgnoreCase));

        public string UserName(Store store, int id) => store.Users.FirstOrDefault(u => u.Id == id)?.Name;
    }

    /// <summary>A grootboekrekening. Kind: Bank, Kas, Debiteuren, Crediteuren, BtwTeBetalen, BtwTeVorderen,
    /// Activa, Passiva, EigenVermogen (balans) or Omzet, Kosten (winst en verlies).</summary>
    public sealed class Rekening
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Omschrijving { get; set; }
        public string Kind { get; set; }
        public string Groep { get; set; }

        public bool IsBetaalmiddel => Kind == "Bank" || Kind == "Kas";

        public bool IsWinstEnVerlies => Kind == "Omzet" || Kind == "Kosten";

        public bool IsActiva => Kind is "Bank" or "Kas" or "Debiteuren" or "BtwTeVorderen" or "Activa";

        /// <summary>Accounts that the app's own bookings (debiteuren, crediteuren, btw, betaalmiddelen) keep to themselves.</summary>
        public bool IsSpecial => IsBetaalmiddel || Kind is "Debiteuren" or "Crediteuren" or "BtwTeBetalen" or "BtwTeVorderen";

        public string DisplayName => $"{Code} - {Omschrijving}";
    }

    /// <summary>A btw code; Soort is "verkoop", "inkoop" or "beide".</summary>
    public sealed class BtwCode : BtwCodeDto
    {
    }

    public sealed class EmailSjabloon : EmailSjabloonDto
    {
        /// <summary>"factuur" or "offerte".</summary>
        public string Soort { get; set; }
    }

    public sealed class Named
    {
        public int Id { get; set; }
        public string Naam { get; set; }
    }

    public sealed class Abonnement
    {
        public int Id { get; set; }
        public int RelatieId { get; set; }
        public bool Incasso { get; set; }
    }

    public sealed class OpenPostNote
    {
        public int RelatieId { get; set; }
        public string FactuurNummer { get; set; }
        public List<OpenPostAanmaningDto> Aanmaningen { get; set; } = new List<OpenPostAanmaningDto>();
        public List<OpenPostOpmerkingDto> Opmerkingen { get; set; } = new List<OpenPostOpmerkingDto>();
    }

    public sealed class Relatie : RelatieDetailsDto
    {
        public bool IsLid { get; set; }
        public List<int> MailinglijstIds { get; set; } = new List<int>();
    }

    public sealed class Factuur : FactuurDetailsDto
    {
        /// <summary>The mutatie that books this invoice, once processed.</summary>
        public int? MutatieNummer { get; set; }
    }

    public sealed class Offerte : OfferteDetailsDto
    {
        public List<OfferteVoortgangDto> Voortgang { get; set; } = new List<OfferteVoortgangDto>();
        public List<OfferteAfspraakDto> Afspraken { get; set; } = new List<OfferteAfspraakDto>();
    }

    public sealed class Mutatie : CreateMutatieDto
    {
    }

    public sealed class StoredFile : FileDto
    {
        public byte[] Data { get; set; }
        public int? MutatieNummer { get; set; }
        public DateTime? ScanGevraagd { get; set; }
    }

    public sealed class KvkRow
    {
        public string KvkNummer { get; set; }
        public string VestigingsNummer { get; set; }
        public string Bedrijf { get; set; }
        public KvkAdresDto Adres { get; set; }
    }

    public sealed class MailRow
    {
        public DateTime Datum { get; set; }
        public string Aan { get; set; }
        public string Onderwerp { get; set; }
        public string Tekst { get; set; }
    }

    public sealed class FeedbackRow
    {
        public DateTime Datum { get; set; }
        public int UserId { get; set; }
        public string Tekst { get; set; }
    }

    /// <summary>Dates: the app sends UTC instants; a calendar day is read in Europe/Amsterdam.</summary>
    public static class Dates
    {
        private static readonly TimeZoneInfo Amsterdam = Find();

        /// <summary>Today as the calendar date at 00:00 UTC, which reads as the same day everywhere.</summary>
        public static DateTime Today => DateTime.SpecifyKind(Day(DateTime.UtcNow), DateTimeKind.Utc);

        public static DateTime Day(DateTime value) => value.Kind == DateTimeKind.Utc ? TimeZoneInfo.ConvertTimeFromUtc(value, Amsterdam).Date : value.Date;

        public static DateTime? Day(DateTime? value) => value.HasValue ? Day(value.Value) : (DateTime?)null;

        public static bool Within(DateTime? value, PeriodDto period) =>
            period == null || (value.HasValue && Day(value.Value) >= Day(period.StartDate) && Day(value.Value) <= Day(period.EndDate));

        /// <summary>A calendar date as 00:00 UTC.</summary>
        public static DateTime Utc(DateTime day) => DateTime.SpecifyKind(day.Date, DateTimeKind.Utc);

        private static TimeZoneInfo Find()
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Europe/Amsterdam");
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.Utc;
            }
        }
    }
}
