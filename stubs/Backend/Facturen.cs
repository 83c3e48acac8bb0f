// Stands in for the app's REST server: facturen with their regels and btw totals, artikelen, templates, mail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    /// <summary>Line and btw totals of facturen and offertes, rounded per line.</summary>
    public static class Totals
    {
        /// <summary>Price × aantal less korting on the leading price (incl or excl), the other side through the btw percentage.</summary>
        public static (double excl, double incl) Line(AdministratieData adm, string btwCode, double aantal, double? prijsExcl, double? prijsIncl, double? korting, bool kortingIsPerc, bool inclusief)
        {
            var pct = adm.Btw(btwCode)?.Rekenpercentage;
            double Net(double? prijs)
            {
                var bruto = aantal * (prijs ?? 0);
                return Paging.Round(kortingIsPerc ? bruto * (1 - (korting ?? 0) / 100) : bruto - (korting ?? 0));
            }

            if (!pct.HasValue)
            {
                return (Net(prijsExcl), Net(prijsIncl ?? prijsExcl));
            }

            return inclusief
                ? (Paging.Round(Net(prijsIncl) / (1 + pct.Value / 100)), Net(prijsIncl))
                : (Net(prijsExcl), Paging.Round(Net(prijsExcl) * (1 + pct.Value / 100)));
        }

        /// <summary>Totals over lines (code, excl, incl); GEEN counts in the totals but gets no row of its own.</summary>
        public static (double excl, double incl, List<TotalsPerBtwCodeDto> perCode) Sum(AdministratieData adm, IEnumerable<(string code, double excl, double incl)> lines)
        {
            var list = lines.ToList();
            var perCode = list.GroupBy(l => l.code ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                .Where(g => !string.Equals(g.Key, "GEEN", StringComparison.OrdinalIgnoreCase))
                .Select(g => new TotalsPerBtwCodeDto
                {
                    BtwCode = g.Key,
                    BtwCodeOmschrijving = adm.Btw(g.Key)?.Omschrijving ?? g.Key,
                    BedragExclusief = Paging.Round(g.Sum(l => l.excl)),
                    BtwBedrag = Paging.Round(g.Sum(l => l.incl - l.excl))
                }).ToList();
            return (Paging.Round(list.Sum(l => l.excl)), Paging.Round(list.Sum(l => l.incl)), perCode);
        }

        public static void Apply(AdministratieData adm, FactuurRegelBaseDto regel, bool inclusief)
        {
            (regel.RegelTotaalExclusief, regel.RegelTotaalInclusief) =
                Line(adm, regel.BtwCode, regel.Aantal, regel.PrijsPerEenheidExclusief, regel.PrijsPerEenheidInclusief, regel.Korting, regel.KortingIsPerc, inclusief);
        }

        /// <summary>Fills the prices that follow from the leading one, so a stored line always has both.</summary>
        public static double? Other(AdministratieData adm, string btwCode, double? prijs, bool toIncl)
        {
            var pct = adm.Btw(btwCode)?.Rekenpercentage ?? 0;
            return prijs.HasValue ? Paging.Round(toIncl ? prijs.Value * (1 + pct / 100) : prijs.Value / (1 + pct / 100)) : (double?)null;
        }
    }

    public static class FactuurRoutes
    {
        private static readonly CultureInfo Dutch = CultureInfo.GetCultureInfo("nl-NL");

        public static void Map(Api api)
        {
            var key = PermissionKey.Facturen;
            api.Post("v4/facturen/filter", c =>
            {
                var f = c.Body<FactuurFilterRequestDto>();
                var rows = c.Adm.Facturen.Where(x => Dates.Within(x.FactuurDatum, f.Period)
                    && (!f.BedragVan.HasValue || x.BedragInclusief >= f.BedragVan) && (!f.BedragTot.HasValue || x.BedragInclusief <= f.BedragTot)
                    && (string.IsNullOrEmpty(f.FactuurnummerVan) || string.CompareOrdinal(Paging.NumberKey(x.FactuurNummer), Paging.NumberKey(f.FactuurnummerVan)) >= 0)
                    && (string.IsNullOrEmpty(f.FactuurnummerTot) || string.CompareOrdinal(Paging.NumberKey(x.FactuurNummer), Paging.NumberKey(f.FactuurnummerTot)) <= 0)
                    && (string.IsNullOrWhiteSpace(f.TrefwoordRegels) || x.FactuurRegels.Any(r => Paging.Matches(f.TrefwoordRegels, r.Omschrijving, r.Code)))
                    && (string.IsNullOrWhiteSpace(f.MachtigingsKenmerk) || Paging.Matches(f.MachtigingsKenmerk, x.IncassoGegevens?.MachtigingKenmerk ?? "\0"))
                    && (!f.AutomatischeIncasso || x.Incasseren)
                    && (f.RelatieId.GetValueOrDefault() == 0 || x.RelatieId == f.RelatieId)
                    && Paging.Matches(f.SearchTerm, x.FactuurNummer, x.RelatieNaam, x.Kenmerk));
                var sorted = f.SortBy switch
                {
                    FactuurSortOptions.FactuurNummer => rows.Sort(x => Paging.NumberKey(x.FactuurNummer), f.SortDirection),
                    FactuurSortOptions.RelatieNaam => rows.Sort(x => x.RelatieNaam ?? string.Empty, f.SortDirection),
                    FactuurSortOptions.Bedrag => rows.Sort(x => x.BedragInclusief ?? 0, f.SortDirection),
                    _ => rows.Sort(x => x.FactuurDatum ?? DateTime.MinValue, f.SortDirection)
                };
                return Paging.Page<FactuurDtoPagedResponse, FactuurDto>(f, sorted.ThenByDescending(x => x.Id).Select(Json.Copy<FactuurDto>));
            }, key);

            api.Get("v4/facturen/{id:int}", c => Json.Copy<FactuurDetailsDto>(Find(c)), key);

            api.Post("v4/facturen", c =>
            {
                var factuur = Json.Copy<Factuur>(c.Body<CreateFactuurDto>());
                factuur.Id = c.Adm.NextId("facturen", c.Adm.Facturen, x => x.Id);
                factuur.FactuurNummer = Nummer(c.Adm, factuur.FactuurNummer, null) ?? NextNummer(c.Adm);
                foreach (var regel in factuur.FactuurRegels ?? new List<FactuurRegelDto>())
                {
                    regel.Id = NextRegelId(c.Adm);
                }

                Save(c.Adm, factuur, null);
                return new CreateFactuurResponseDto { Id = factuur.Id, FactuurNummer = factuur.FactuurNummer, TotaalInclBtw = factuur.BedragInclusief ?? 0 };
            }, key);

            api.Put("v4/facturen", c =>
            {
                var update = c.Body<UpdateFactuurDto>();
                var stored = c.Adm.Facturen.FirstOrDefault(x => x.Id == update.Id) ?? throw ApiError.NotFound("Deze factuur bestaat niet.");
                var regels = stored.FactuurRegels.Where(r => update.RegelsToDelete?.Contains(r.Id) != true).ToList();
                foreach (var changed in update.RegelsToUpdate ?? new List<FactuurRegelDto>())
                {
                    var index = regels.FindIndex(r => r.Id == changed.Id);
                    new Check("Validation").That(index >= 0, "FactuurRegels", "Een gewijzigde factuurregel bestaat niet.");
                    regels[index] = changed;
                }

                foreach (var added in update.RegelsToAdd ?? new List<FactuurRegelDto>())
                {
                    added.Id = NextRegelId(c.Adm);
                    regels.Add(added);
                }

                var factuur = Json.Copy<Factuur>((CreateFactuurDto)update);
                factuur.FactuurRegels = regels;
                factuur.FactuurNummer = Nummer(c.Adm, factuur.FactuurNummer, stored) ?? stored.FactuurNummer;
                factuur.MailCount = stored.MailCount;
                factuur.PrintCount = stored.PrintCount;
                factuur.MutatieNummer = stored.MutatieNummer;
                factuur.Verwerkt = stored.Verwerkt;
                Save(c.Adm, factuur, stored);
                return true;
            }, key);

            api.Delete("v4/facturen/{id:int}", c =>
            {
                var factuur = Find(c);
                new Check("Validation").That(factuur.MutatieNummer == null, "Id", "Een verwerkte factuur kan niet worden verwijderd.");
                c.Adm.Facturen.Remove(factuur);
                return Json.Copy<FactuurDetailsDto>(factuur);
            }, key);

            api.Get("v4/facturen/{id:int}/download", c =>
            {
                var f = Find(c);
                var relatie = c.Adm.Relatie(f.RelatieId);
                var lines = Header(c.Adm, "FACTUUR " + f.FactuurNummer, relatie).Concat(new[]
                {
                    $"Factuurdatum: {Datum(f.FactuurDatum)}   Vervaldatum: {Datum(f.FactuurDatum?.AddDays(f.BetalingsTermijnInDagen))}",
                    $"Kenmerk: {f.Kenmerk}", f.FactuurTekst ?? string.Empty, string.Empty
                });
                return Pdf.Render(lines.Concat(Regels(f.FactuurRegels.Select(r => (r.Aantal, r.Omschrijving, r.BtwCode, r.RegelTotaalExclusief, r.RegelTotaalInclusief))))
                    .Concat(Footer(f.BedragExclusief, f.BedragInclusief, f.TotalsPerBtwCode)));
            }, key);

            api.Get("v4/facturen/nextfactuurdata", c => new NextFactuurDataDto
            {
                FactuurNummer = NextNummer(c.Adm),
                SjabloonId = c.Adm.FactuurSjablonen.FirstOrDefault()?.Id,
                IsInclusiefBtw = false,
                BetalingsTermijn = c.Adm.BetalingsTermijn,
                MachtigingsKenmerk = "M" + NextNummer(c.Adm)
            }, key);

            api.Get("v4/facturen/settings", c => new FactuurSettingsDto { HasStandaardFacturen = c.Adm.StandaardFacturen.Any(), FactuurItemLimit = c.Adm.FactuurItemLimit }, key);

            api.Post("v4/facturen/calculatetotals", c =>
            {
                var request = c.Body<CalculateFactuurTotalsRequestDto>();
                var regels = request.FactuurRegels ?? new List<FactuurRegelBaseDto>();
                regels.ToList().ForEach(r => Totals.Apply(c.Adm, r, request.FactuurIsInclusiefBtw));
                var (excl, incl, perCode) = Totals.Sum(c.Adm, regels.Select(r => (r.BtwCode, r.RegelTotaalExclusief, r.RegelTotaalInclusief)));
                return new CalculateFactuurTotalsResponseDto { FactuurRegels = regels, TotaalExclusiefBtw = excl, TotaalInclusiefBtw = incl, TotalsPerBtwCode = perCode };
            });
            api.Post("v4/facturen/calculateprijsexcl", c =>
            {
                var request = c.Body<CalculatePrijsRequestDto>();
                return new CalculatePrijsResponseDto { Prijs = Totals.Other(c.Adm, request.BtwCode, request.Prijs, false) ?? 0 };
            });
            api.Post("v4/facturen/calculateprijsincl", c =>
            {
                var request = c.Body<CalculatePrijsRequestDto>();
                return new CalculatePrijsResponseDto { Prijs = Totals.Other(c.Adm, request.BtwCode, request.Prijs, true) ?? 0 };
            });

            api.Post("v4/facturen/mail", c =>
            {
                var request = c.Body<FactuurEmailRequestDto>();
                var factuur = c.Adm.Facturen.FirstOrDefault(x => x.Id == request.FactuurId) ?? throw ApiError.NotFound("Deze factuur bestaat niet.");
                var error = Send(c.Store, request);
                if (error == null)
                {
                    factuur.MailCount++;
                }

                return new EmailResponseDto { ErrorMessage = error };
            }, key);

            api.Get("v4/facturen/{id:int}/maildata/{sjabloonId:int}", c =>
            {
                var f = Find(c);
                return MailData(c, "factuur", f.RelatieId, new Dictionary<string, string>
                {
                    ["factuurnummer"] = f.FactuurNummer,
                    ["factuurdatum"] = Datum(f.FactuurDatum),
                    ["vervaldatum"] = Datum(f.FactuurDatum?.AddDays(f.BetalingsTermijnInDagen)),
                    ["bedrag"] = Pdf.Money(f.BedragInclusief),
                    ["kenmerk"] = f.Kenmerk
                });
            }, key);

            api.Get("v4/standaardfacturen/{id:int}", c => c.Adm.StandaardFacturen.FirstOrDefault(s => s.Id == c.Id()) ?? throw ApiError.NotFound(), key);
            api.Get("v4/emailsjablonen/{id:int}", c => Json.Copy<EmailSjabloonDto>(c.Adm.EmailSjablonen.FirstOrDefault(s => s.Id == c.Id()) ?? throw ApiError.NotFound()));

            api.Get("v4/artikelen/{id:int}", c => c.Adm.Artikelen.FirstOrDefault(a => a.Id == c.Id()) ?? throw ApiError.NotFound("Dit artikel bestaat niet."), PermissionKey.Artikelen);
            api.Post("v4/artikelen", c =>
            {
                var artikel = c.Body<ArtikelDto>();
                new Check("Validation")
                    .Required(artikel.Code, "Code", "De code")
                    .That(c.Adm.Artikelen.All(a => !string.Equals(a.Code, artikel.Code?.Trim(), StringComparison.OrdinalIgnoreCase)), "Code", "Deze artikelcode is al in gebruik.")
                    .Required(artikel.Omschrijving, "Omschrijving", "De omschrijving")
                    .That(c.Adm.Btw(artikel.BtwCode) != null, "BtwCode", "Kies een btw-code.");
                artikel.Id = c.Adm.NextId("artikelen", c.Adm.Artikelen, a => a.Id);
                artikel.Code = artikel.Code.Trim();
                if (artikel.InclPrijsIsLeading)
                {
                    artikel.PrijsExclusief = Totals.Other(c.Adm, artikel.BtwCode, artikel.PrijsInclusief, false);
                }
                else
                {
                    artikel.PrijsInclusief = Totals.Other(c.Adm, artikel.BtwCode, artikel.PrijsExclusief, true);
                }

                c.Adm.Artikelen.Add(artikel);
                return artikel;
            }, PermissionKey.Artikelen);
        }

        private static Factuur Find(Call c) => c.Adm.Facturen.FirstOrDefault(x => x.Id == c.Id()) ?? throw ApiError.NotFound("Deze factuur bestaat niet.");

        private static string NextNummer(AdministratieData adm) => Paging.Next(adm.Facturen.Select(f => f.FactuurNummer), $"{Dates.Today.Year}0001");

        /// <summary>The number asked for (trimmed), when given and not in use by another factuur.</summary>
        private static string Nummer(AdministratieData adm, string nummer, Factuur self)
        {
            nummer = string.IsNullOrWhiteSpace(nummer) ? null : nummer.Trim();
            new Check("Validation").That(nummer == null || adm.Facturen.All(f => f == self || f.FactuurNummer != nummer), "FactuurNummer", "Dit factuurnummer is al in gebruik.");
            return nummer;
        }

        private static int NextRegelId(AdministratieData adm) =>
            adm.NextId("factuurregels", adm.Facturen.SelectMany(f => f.FactuurRegels ?? new List<FactuurRegelDto>()), r => r.Id);

        /// <summary>Validates, computes the totals, books it when asked, and stores it in place of the old row.</summary>
        private static void Save(AdministratieData adm, Factuur factuur, Factuur stored)
        {
            var regels = factuur.FactuurRegels ?? new List<FactuurRegelDto>();
            var relatie = adm.Relatie(factuur.RelatieId);
            var check = new Check("Validation")
                .That(relatie != null, "RelatieId", "Kies een relatie.")
                .That(regels.Count > 0, "FactuurRegels", "Een factuur heeft minstens één factuurregel.")
                .That(regels.Count <= adm.FactuurItemLimit, "FactuurRegels", $"Een factuur heeft hoogstens {adm.FactuurItemLimit} regels.")
                .That(regels.All(r => adm.Btw(r.BtwCode) != null), "FactuurRegels", "Een factuurregel heeft een onbekende btw-code.")
                .That(regels.All(r => adm.Rekening(r.TegenrekeningId) != null), "FactuurRegels", "Een factuurregel heeft geen geldige omzetrekening.")
                .That(factuur.BetalingsTermijnInDagen >= 0, "BetalingsTermijnInDagen", "De betalingstermijn mag niet negatief zijn.")
                .MaxLength(factuur.Kenmerk, 50, "Kenmerk", "Het kenmerk");
            if (factuur.Incasseren)
            {
                check.Iban(factuur.IncassoGegevens?.Iban ?? relatie.Iban)
                    .Required(factuur.IncassoGegevens?.Iban ?? relatie.Iban, "Iban", "Het IBAN-nummer voor de incasso")
                    .Required(factuur.IncassoGegevens?.MachtigingKenmerk ?? relatie.SepaMachtigingId, "MachtigingKenmerk", "Het machtigingskenmerk");
            }

            factuur.FactuurSjabloonId = factuur.FactuurSjabloonId > 0 ? factuur.FactuurSjabloonId : adm.FactuurSjablonen.FirstOrDefault()?.Id ?? 0;
            factuur.FactuurDatum ??= Dates.Today;
            factuur.RelatieNaam = relatie.Bedrijf;
            foreach (var regel in regels)
            {
                Totals.Apply(adm, regel, factuur.IsInclusiefBtw);
            }

            (var excl, var incl, factuur.TotalsPerBtwCode) = Totals.Sum(adm, regels.Select(r => (r.BtwCode, r.RegelTotaalExclusief, r.RegelTotaalInclusief)));
            factuur.BedragExclusief = excl;
            factuur.BedragInclusief = incl;
            if (factuur.VerwerkenInBoekhouding || factuur.MutatieNummer.HasValue)
            {
                Journal.BookFactuur(adm, factuur);
            }

            if (stored == null)
            {
                adm.Facturen.Add(factuur);
            }
            else
            {
                adm.Facturen[adm.Facturen.IndexOf(stored)] = factuur;
            }
        }

        public static string Datum(DateTime? value) => value.HasValue ? Dates.Day(value.Value).ToString("d-M-yyyy", Dutch) : string.Empty;

        public static IEnumerable<string> Header(AdministratieData adm, string title, Relatie relatie) => new[]
        {
            adm.Bedrijf ?? adm.Info.Naam, adm.Plaats, string.Empty, title, string.Empty,
            relatie?.Bedrijf, relatie?.ContactPersoon, relatie?.Adres, $"{relatie?.Postcode} {relatie?.Plaats}".Trim(), string.Empty
        }.Where(l => l != null);

        public static IEnumerable<string> Regels(IEnumerable<(double aantal, string omschrijving, string btw, double excl, double incl)> regels) =>
            new[] { "Aantal  Omschrijving  Btw  Excl  Incl" }.Concat(regels.Select(r => $"{r.aantal:0.##}  {r.omschrijving}  {r.btw}  {Pdf.Money(r.excl)}  {Pdf.Money(r.incl)}"));

        public static IEnumerable<string> Footer(double? excl, double? incl, IEnumerable<TotalsPerBtwCodeDto> perCode) =>
            new[] { string.Empty, $"Totaal exclusief btw: {Pdf.Money(excl)}" }
                .Concat((perCode ?? Enumerable.Empty<TotalsPerBtwCodeDto>()).Select(t => $"{t.BtwCodeOmschrijving}: {Pdf.Money(t.BtwBedrag)} over {Pdf.Money(t.BedragExclusief)}"))
                .Concat(new[] { $"Totaal inclusief btw: {Pdf.Money(incl)}" });

        /// <summary>Fills the template's [placeholders] with the document's and the relatie's data.</summary>
        public static EmailDataDto MailData(Call c, string soort, int relatieId, Dictionary<string, string> values)
        {
            var sjabloon = c.Adm.EmailSjablonen.FirstOrDefault(s => s.Id == c.Id("sjabloonId") && s.Soort == soort) ?? throw ApiError.NotFound("Dit e-mailsjabloon bestaat niet.");
            var relatie = c.Adm.Relatie(relatieId);
            values["relatie"] = relatie?.Bedrijf;
            values["contactpersoon"] = relatie?.ContactPersoon ?? relatie?.Bedrijf;
            values["bedrijf"] = c.Adm.Bedrijf;
            string Fill(string text) => values.Aggregate(text ?? string.Empty, (t, v) => t.Replace($"[{v.Key}]", v.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase));
            return new EmailDataDto
            {
                VanNaam = c.Adm.Bedrijf,
                VanEmail = c.Adm.Email,
                AanEmail = (soort == "factuur" ? relatie?.EmailFacturen : null) ?? relatie?.Email,
                CcEmail = sjabloon.Cc,
                BccEmail = sjabloon.Bcc,
                Subject = Fill(sjabloon.Subject),
                Body = Fill(sjabloon.Body)
            };
        }

        /// <summary>Puts the mail in the outbox; answers the reason when it can't be sent.</summary>
        public static string Send(Store store, EmailDataDto mail)
        {
            var addresses = (mail.AanEmail ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (addresses.Length == 0 || !addresses.All(Rules.IsEmail))
            {
                return "Vul een geldig e-mailadres in bij 'Aan'.";
            }

            if (string.IsNullOrWhiteSpace(mail.Subject))
            {
                return "Vul een onderwerp in.";
            }

            store.SendMail(string.Join("; ", addresses), mail.Subject, mail.Body);
            return null;
        }
    }
}
