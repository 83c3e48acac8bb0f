// Stands in for the app's REST server: relaties and leden, mailing lists, KvK, postcode, IBAN and btw checks.
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    public static class RelatieRoutes
    {
        public static void Map(Api api)
        {
            MapRelaties(api, "relaties", false);
            MapRelaties(api, "leden", true);
            api.Get("v4/relaties/nextrelatiedata", c => NextData(c.Adm, BedrijfParticulier.Bedrijf), PermissionKey.Relaties);
            api.Get("v4/leden/nextliddata", c => NextData(c.Adm, BedrijfParticulier.Particulier), PermissionKey.Relaties);
            api.Get("v4/relaties/customfields", c => new CustomRelatieFieldsResponseDto { CustomRelatieFields = c.Adm.CustomFields });

            api.Get("v4/relaties/kvk/{term}", c =>
            {
                var term = c.Route("term");
                return new KvkResponseDto
                {
                    Bedrijven = c.Store.Kvk.Where(k => Paging.Matches(term, k.Bedrijf, k.KvkNummer, k.VestigingsNummer))
                        .Select(k => new KvkCompanyDto
                        {
                            KvkNummer = k.KvkNummer,
                            VestigingsNummer = k.VestigingsNummer,
                            Bedrijf = k.Bedrijf,
                            Adres = $"{k.Adres?.Straatnaam} {k.Adres?.Huisnummer}{k.Adres?.HuisnummerToevoeging}".Trim(),
                            Plaats = k.Adres?.Plaats
                        }).ToList()
                };
            });
            api.Get("v4/relaties/kvkvestiging/{nummer}/adres", c =>
                c.Store.Kvk.FirstOrDefault(k => k.VestigingsNummer == c.Route("nummer"))?.Adres ?? throw ApiError.NotFound("Deze vestiging is niet gevonden."));

            api.Get("v4/relaties/{postcode}/{huisnummer}", c =>
            {
                var postcode = Rules.Compact(c.Route("postcode"));
                var huisnummer = c.Route("huisnummer").Trim();
                var adres = c.Store.Postcodes.FirstOrDefault(p => Rules.Compact(p.Postcode) == postcode && (string.IsNullOrEmpty(p.Huisnummer) || p.Huisnummer == huisnummer))
                    ?? throw ApiError.NotFound("Dit adres is niet gevonden.");
                return new AdresDto { Straat = adres.Straatnaam, Huisnummer = huisnummer, Postcode = adres.Postcode, Plaats = adres.Plaats, Land = adres.Land };
            });

            api.Get("v4/relaties/validatebtwnummer/{nummer}", c => Rules.IsBtwNummer(c.Route("nummer"))
                ? new ValidationResponseDto { IsValid = true }
                : new ValidationResponseDto { IsValid = false, ErrorMessage = "Het btw-nummer is ongeldig." });
            api.Get("v4/iban/validate/{iban}", c =>
            {
                var iban = Rules.Compact(c.Route("iban"));
                return Rules.IsIban(iban)
                    ? new IbanValidateResultDto { IsValid = true, Bic = iban.Length >= 8 && c.Store.BankCodes.TryGetValue(iban.Substring(4, 4), out var bic) ? bic : null }
                    : new IbanValidateResultDto { IsValid = false, ErrorMessage = "Het IBAN-nummer is ongeldig." };
            });

            api.Get("v4/abonnementen/countwithincasso/{id:int}", c => new AbonnementWithIncassoCountResponseDto
            {
                AbonnementWithIncassoCount = c.Adm.Abonnementen.Count(a => a.RelatieId == c.Id() && a.Incasso)
            });
        }

        /// <summary>Relaties and leden are one table; leden are the relaties flagged as lid, and each path lists its own.</summary>
        private static void MapRelaties(Api api, string path, bool leden)
        {
            var key = PermissionKey.Relaties;
            Relatie Find(Call c) => c.Adm.Relatie(c.Id()) ?? throw ApiError.NotFound("Deze relatie bestaat niet.");

            api.Post($"v4/{path}/filter", c =>
            {
                var request = c.Body<LedenRequestDto>();
                var rows = c.Adm.Relaties.Where(r => r.IsLid == leden
                        && (!leden || request.LedenActiveType == LedenActiveType.All || r.Inactief == (request.LedenActiveType == LedenActiveType.Inactive))
                        && Paging.Matches(request.SearchTerm, r.Bedrijf, r.Code, r.Plaats, r.Email, r.Adres, r.ContactPersoon));
                Func<Relatie, string> sortKey = request.SortBy switch
                {
                    RelatieSortOptions.Code => r => Paging.NumberKey(r.Code),
                    RelatieSortOptions.Adres => r => r.Adres ?? string.Empty,
                    RelatieSortOptions.Plaats => r => r.Plaats ?? string.Empty,
                    _ => r => r.Bedrijf ?? string.Empty
                };
                var sorted = rows.Sort(sortKey, request.SortDirection).ThenBy(r => r.Id).Select(Json.Copy<RelatieDto>);
                return Paging.Page<RelatieDtoPagedResponse, RelatieDto>(request, sorted);
            }, key);

            api.Get($"v4/{path}/{{id:int}}", c => Json.Copy<RelatieDetailsDto>(Find(c)), key);

            api.Post($"v4/{path}", c =>
            {
                var request = c.Body<RelatieCreateDto>();
                var relatie = Json.Copy<Relatie>(request.Relatie ?? new RelatieDetailsDto());
                relatie.Id = c.Adm.NextId("relaties", c.Adm.Relaties, r => r.Id);
                relatie.IsLid = leden;
                relatie.Code = string.IsNullOrWhiteSpace(relatie.Code) ? NextData(c.Adm, relatie.BedrijfOfParticulier).Code : relatie.Code.Trim();
                relatie.MailinglijstIds = request.MailinglijstIds?.Where(id => c.Adm.MailingLijsten.Any(m => m.Id == id)).ToList() ?? new List<int>();
                Validate(c.Adm, relatie);
                c.Adm.Relaties.Add(relatie);
                return Json.Copy<RelatieDetailsDto>(relatie);
            }, key);

            api.Put($"v4/{path}", c =>
            {
                var request = c.Body<RelatieUpdateDto>();
                var stored = c.Adm.Relatie(request.Id) ?? throw ApiError.NotFound("Deze relatie bestaat niet.");
                var relatie = Json.Copy<Relatie>(request);
                relatie.IsLid = stored.IsLid;
                relatie.MailinglijstIds = stored.MailinglijstIds;
                relatie.Code = string.IsNullOrWhiteSpace(relatie.Code) ? stored.Code : relatie.Code.Trim();
                Validate(c.Adm, relatie);
                c.Adm.Relaties[c.Adm.Relaties.IndexOf(stored)] = relatie;
                return true;
            }, key);

            api.Delete($"v4/{path}/{{id:int}}", c =>
            {
                var relatie = Find(c);
                var inUse = c.Adm.Facturen.Any(f => f.RelatieId == relatie.Id) || c.Adm.Offertes.Any(o => o.RelatieId == relatie.Id)
                    || c.Adm.Mutaties.Any(m => m.RelatieId == relatie.Id || m.MutatieRegels?.Any(r => r.RelatieId == relatie.Id) == true);
                new Check("Validation").That(!inUse, "Id", "Deze relatie heeft facturen, offertes of boekingen en kan niet worden verwijderd.");
                c.Adm.Relaties.Remove(relatie);
                return Json.Copy<RelatieDetailsDto>(relatie);
            }, key);

            api.Get($"v4/{path}/{{id:int}}/mailinglijst", c => new RelatieMailingLijstResponseDto
            {
                Nieuwsbriefgroepen = c.Adm.MailingLijsten.Where(m => Find(c).MailinglijstIds.Contains(m.Id)).Select(m => new MailingLijstDto { Id = m.Id, Naam = m.Naam }).ToList()
            }, key);

            api.Post($"v4/{path}/{{id:int}}/mailinglijst", c =>
            {
                var ids = c.Body<RelatieMailinglijstUpdateDto>().MailinglijstIds ?? new List<int>();
                Find(c).MailinglijstIds = c.Adm.MailingLijsten.Where(m => ids.Contains(m.Id)).Select(m => m.Id).ToList();
                return true;
            }, PermissionKey.NieuwbriefGroepenBeheren);
        }

        private static NextRelatieDataDto NextData(AdministratieData adm, BedrijfParticulier soort) =>
            new NextRelatieDataDto { BedrijfParticulier = soort, Code = Paging.Next(adm.Relaties.Select(r => r.Code), "1") };

        private static void Validate(AdministratieData adm, Relatie relatie)
        {
            new Check("Validation")
                .Required(relatie.Bedrijf, "Bedrijf", relatie.BedrijfOfParticulier == BedrijfParticulier.Particulier ? "Naam" : "Bedrijfsnaam")
                .MaxLength(relatie.Bedrijf, 100, "Bedrijf", "De naam")
                .MaxLength(relatie.Code, 15, "Code", "De code")
                .That(adm.Relaties.All(r => r.Id == relatie.Id || !string.Equals(r.Code, relatie.Code, StringComparison.OrdinalIgnoreCase)), "Code", $"De code {relatie.Code} is al in gebruik.")
                .Email(relatie.Email, "Email", "E-mail")
                .Email(relatie.EmailFacturen, "EmailFactuur", "E-mail facturen")
                .Email(relatie.EmailHerinneringen, "EmailHerinnering", "E-mail herinneringen")
                .Iban(relatie.Iban)
                .BtwNummer(relatie.BtwNummer)
                .That(!relatie.HasSepaMachtiging || !string.IsNullOrWhiteSpace(relatie.Iban), "Iban", "Een IBAN-nummer is verplicht bij een SEPA-machtiging.");
            relatie.StandaardGrootboekRekeningOmschrijving = adm.Rekening(relatie.StandaardGrootboekRekeningId)?.DisplayName;
            relatie.Iban = string.IsNullOrWhiteSpace(relatie.Iban) ? relatie.Iban : Rules.Compact(relatie.Iban);
        }

        /// <summary>The name the lists show for a relatie.</summary>
        public static string Naam(AdministratieData adm, int? relatieId) => adm.Relatie(relatieId)?.Bedrijf;
    }
}
