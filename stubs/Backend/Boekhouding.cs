// Stands in for the app's REST server: mutaties, the journal they make, and every report computed from it.
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    /// <summary>One journal line: an amount on a rekening, debet positive, credit negative.</summary>
    public sealed class Boeking
    {
        public Rekening Rekening { get; set; }
        public DateTime Datum { get; set; }
        public double Bedrag { get; set; }
        public Mutatie Mutatie { get; set; }
        public int? RelatieId { get; set; }
        public string Factuur { get; set; }
    }

    public static class Journal
    {
        private static readonly string[] Short = { "OS", "IF", "VF", "BO", "BV", "GO", "GU", "MEM" };

        /// <summary>The main rekening is debited (+1) or credited (-1) with the total; the regels take the other side.</summary>
        private static int Sign(MutatieSoort soort) =>
            soort is MutatieSoort.FactuurOntvangen or MutatieSoort.FactuurbetalingVerstuurd or MutatieSoort.GeldUitgegeven ? -1 : 1;

        /// <summary>A regel's amount without btw, its btw and its total; memoriaal and opening amounts carry no btw.</summary>
        private static (double excl, double btw, double total) Split(Mutatie m, CreateMutatieRegelDto r)
        {
            if (m.Soort is MutatieSoort.Memoriaal or MutatieSoort.OpeningsSaldo)
            {
                return (r.Bedrag, 0, r.Bedrag);
            }

            return m.IsInclusiefBtw ? (r.Bedrag - r.Btw, r.Btw, r.Bedrag) : (r.Bedrag, r.Btw, r.Bedrag + r.Btw);
        }

        public static IEnumerable<Boeking> Lines(AdministratieData adm, Mutatie m)
        {
            var sign = Sign(m.Soort);
            var datum = Dates.Day(m.Datum ?? DateTime.MinValue);
            var regels = m.MutatieRegels ?? new List<CreateMutatieRegelDto>();
            Boeking Line(int? rekeningId, double bedrag, int? relatieId, string factuur) =>
                new Boeking { Rekening = adm.Rekening(rekeningId), Datum = datum, Bedrag = Paging.Round(bedrag), Mutatie = m, RelatieId = relatieId, Factuur = factuur };

            foreach (var main in regels.GroupBy(r => (relatie: r.RelatieId ?? m.RelatieId, factuur: string.IsNullOrEmpty(r.Factuur) ? m.FactuurNummer : r.Factuur)))
            {
                yield return Line(m.GrootboekRekeningId, sign * main.Sum(r => Split(m, r).total), main.Key.relatie, main.Key.factuur);
            }

            foreach (var r in regels)
            {
                var (excl, btw, _) = Split(m, r);
                var relatie = r.RelatieId ?? m.RelatieId;
                var factuur = string.IsNullOrEmpty(r.Factuur) ? m.FactuurNummer : r.Factuur;
                yield return Line(r.TegenRekeningId, -sign * excl, relatie, factuur);
                if (btw != 0)
                {
                    var verkoop = adm.Btw(r.BtwCode)?.Soort is "verkoop" or "inkoop" ? adm.Btw(r.BtwCode).Soort == "verkoop" : sign > 0;
                    var btwRekening = adm.Rekeningen.FirstOrDefault(x => x.Kind == (verkoop ? "BtwTeBetalen" : "BtwTeVorderen"));
                    yield return Line(btwRekening?.Id, -sign * btw, relatie, factuur);
                }
            }
        }

        public static List<Boeking> All(AdministratieData adm) => adm.Mutaties.SelectMany(m => Lines(adm, m)).Where(b => b.Rekening != null).ToList();

        public static double Saldo(IEnumerable<Boeking> boekingen, int rekeningId, DateTime? until = null) =>
            Paging.Round(boekingen.Where(b => b.Rekening.Id == rekeningId && (!until.HasValue || b.Datum <= until.Value)).Sum(b => b.Bedrag));

        public static SaldoDetailsDto SaldoDetails(IEnumerable<Boeking> boekingen, Rekening rekening) =>
            new SaldoDetailsDto { GrootboekId = rekening.Id, Code = rekening.Code, Omschrijving = rekening.Omschrijving, Saldo = Saldo(boekingen, rekening.Id, Dates.Day(DateTime.UtcNow)) };

        /// <summary>The rekeningen a mutatie of this soort books on (main) or against (tegen).</summary>
        public static IEnumerable<Rekening> Allowed(AdministratieData adm, MutatieSoort soort, bool tegen) => adm.Rekeningen.Where(r => (soort, tegen) switch
        {
            (MutatieSoort.FactuurVerstuurd, false) => r.Kind == "Debiteuren",
            (MutatieSoort.FactuurOntvangen, false) => r.Kind == "Crediteuren",
            (MutatieSoort.FactuurVerstuurd or MutatieSoort.FactuurOntvangen or MutatieSoort.GeldOntvangen or MutatieSoort.GeldUitgegeven, true) => !r.IsSpecial,
            (MutatieSoort.FactuurbetalingOntvangen, true) => r.Kind == "Debiteuren",
            (MutatieSoort.FactuurbetalingVerstuurd, true) => r.Kind == "Crediteuren",
            (MutatieSoort.Memoriaal or MutatieSoort.OpeningsSaldo, _) => true,
            _ => r.IsBetaalmiddel
        });

        /// <summary>Validates a mutatie, numbers it, fills its derived fields and stores it (in place of an older one with its number).</summary>
        public static Mutatie Store(AdministratieData adm, Mutatie m)
        {
            var regels = m.MutatieRegels ??= new List<CreateMutatieRegelDto>();
            var isFactuur = m.Soort is MutatieSoort.FactuurOntvangen or MutatieSoort.FactuurVerstuurd;
            new Check("Validation")
                .That(Enum.IsDefined(m.Soort), "Soort", "Onbekende soort boeking.")
                .That(m.Datum.HasValue, "Datum", "De datum is verplicht.")
                .That(Allowed(adm, m.Soort, false).Any(r => r.Id == m.GrootboekRekeningId), "GrootboekRekeningId", "Kies een geldige grootboekrekening.")
                .That(regels.Count > 0, "MutatieRegels", "Voeg minstens één regel toe.")
                .That(regels.All(r => Allowed(adm, m.Soort, true).Any(x => x.Id == r.TegenRekeningId)), "TegenrekeningId", "Een regel heeft geen geldige tegenrekening.")
                .That(regels.All(r => string.IsNullOrEmpty(r.BtwCode) || adm.Btw(r.BtwCode) != null), "BtwCode", "Een regel heeft een onbekende btw-code.")
                .That(!isFactuur || adm.Relatie(m.RelatieId) != null, "RelatieId", "Kies een relatie.")
                .That(!isFactuur || !string.IsNullOrWhiteSpace(m.FactuurNummer), "FactuurNummer", "Het factuurnummer is verplicht.")
                .That(m.Soort is not (MutatieSoort.FactuurbetalingOntvangen or MutatieSoort.FactuurbetalingVerstuurd)
                    || regels.All(r => !string.IsNullOrEmpty(r.Factuur) && adm.Relatie(r.RelatieId) != null), "MutatieRegels", "Elke betaling hoort bij een open post.")
                .MaxLength(m.Omschrijving, 200, "Omschrijving", "De omschrijving")
                .MaxLength(m.Boekstuk, 50, "Boekstuk", "Het boekstuk")
                .MaxLength(m.FactuurNummer, 50, "FactuurNummer", "Het factuurnummer");

            var stored = adm.Mutaties.FirstOrDefault(x => x.MutatieNummer == m.MutatieNummer && m.MutatieNummer > 0);
            if (stored == null)
            {
                m.Id = adm.NextId("mutaties", adm.Mutaties, x => x.Id);
                m.MutatieNummer = adm.NextId("mutatienummers", adm.Mutaties, x => x.MutatieNummer);
                adm.Mutaties.Add(m);
            }
            else
            {
                m.Id = stored.Id;
                adm.Mutaties[adm.Mutaties.IndexOf(stored)] = m;
            }

            var rekening = adm.Rekening(m.GrootboekRekeningId);
            m.GrootboekRekeningCode = rekening.Code;
            m.GrootboekRekeningOmschrijving = rekening.Omschrijving;
            m.ShortMutatieSoortDisplayValue = Short[(int)m.Soort];
            m.Bedrag = Paging.Round(regels.Sum(r => Split(m, r).total));
            for (var i = 0; i < regels.Count; i++)
            {
                regels[i].Index = i + 1;
            }

            return m;
        }

        /// <summary>Books a factuur as a FactuurVerstuurd mutatie: debiteuren against omzet and btw.</summary>
        public static void BookFactuur(AdministratieData adm, Factuur f)
        {
            var debiteuren = adm.Rekeningen.FirstOrDefault(r => r.Kind == "Debiteuren" && r.Id == f.BoekhoudGegevens?.DebiteurenRekeningId)
                ?? adm.Rekeningen.First(r => r.Kind == "Debiteuren");
            var mutatie = Store(adm, new Mutatie
            {
                MutatieNummer = f.MutatieNummer ?? 0,
                Soort = MutatieSoort.FactuurVerstuurd,
                Datum = f.FactuurDatum,
                RelatieId = f.RelatieId,
                FactuurNummer = f.FactuurNummer,
                GrootboekRekeningId = debiteuren.Id,
                TermijnInDagen = f.BetalingsTermijnInDagen,
                Omschrijving = string.IsNullOrWhiteSpace(f.BoekhoudGegevens?.MutatieOmschrijving) ? $"Factuur {f.FactuurNummer}" : f.BoekhoudGegevens.MutatieOmschrijving,
                MutatieRegels = f.FactuurRegels.Select(r => new CreateMutatieRegelDto
                {
                    TegenRekeningId = r.TegenrekeningId,
                    BtwCode = r.BtwCode,
                    KostenplaatsId = r.KostenplaatsId,
                    Bedrag = r.RegelTotaalExclusief,
                    Btw = Paging.Round(r.RegelTotaalInclusief - r.RegelTotaalExclusief)
                }).ToList()
            });
            f.MutatieNummer = mutatie.MutatieNummer;
            f.Verwerkt = Dates.Today;
        }

        /// <summary>Open posten on the debiteuren or crediteuren rekeningen per relatie and factuur, as on a date.</summary>
        public static List<OpenPostDto> OpenPosten(AdministratieData adm, bool debiteuren, DateTime per)
        {
            var kind = debiteuren ? "Debiteuren" : "Crediteuren";
            var sign = debiteuren ? 1 : -1;
            var posten = new List<OpenPostDto>();
            foreach (var post in All(adm).Where(b => b.Rekening.Kind == kind && b.Datum <= per && b.RelatieId.HasValue).GroupBy(b => (b.RelatieId, b.Factuur ?? string.Empty)))
            {
                var bron = post.Where(b => sign * b.Bedrag > 0).OrderBy(b => b.Datum).ThenBy(b => b.Mutatie.MutatieNummer).FirstOrDefault() ?? post.First();
                var relatie = adm.Relatie(post.Key.RelatieId);
                var termijn = bron.Mutatie.TermijnInDagen ?? relatie?.BetalingsTermijnDagen ?? adm.BetalingsTermijn;
                var vervaldatum = bron.Datum.AddDays(termijn);
                var open = Paging.Round(sign * post.Sum(b => b.Bedrag));
                var overdue = (per - vervaldatum).TotalDays;
                double? Bucket(double from, double to) => open != 0 && overdue > from && overdue <= to ? open : (double?)null;
                posten.Add(new OpenPostDto
                {
                    MutatieDatum = Dates.Utc(bron.Datum),
                    Vervaldatum = Dates.Utc(vervaldatum),
                    Bedrag = Paging.Round(post.Where(b => sign * b.Bedrag > 0).Sum(b => sign * b.Bedrag)),
                    Betaald = Paging.Round(post.Where(b => sign * b.Bedrag < 0).Sum(b => -sign * b.Bedrag)),
                    OpenstaandBedrag = open,
                    MutatieNummer = bron.Mutatie.MutatieNummer,
                    MutatieFactuurNummer = post.Key.Item2,
                    MutatieTermijn = termijn,
                    MutatieOmschrijving = bron.Mutatie.Omschrijving,
                    RelatieId = post.Key.RelatieId.Value,
                    RelatieCode = relatie?.Code,
                    Bedrijf = relatie?.Bedrijf,
                    GroupingColumn = relatie?.Bedrijf,
                    Days30 = Bucket(0, 30),
                    Days60 = Bucket(30, 60),
                    Days90 = Bucket(60, double.MaxValue),
                    LaatsteAanmaning = adm.OpenPostNotes.FirstOrDefault(n => n.RelatieId == post.Key.RelatieId && n.FactuurNummer == post.Key.Item2)?.Aanmaningen.Max(a => a.Datum),
                    FactuurId = debiteuren ? adm.Facturen.FirstOrDefault(f => f.FactuurNummer == post.Key.Item2 && f.RelatieId == post.Key.RelatieId)?.Id ?? 0 : 0,
                    BijlageCount = adm.Files.Count(f => post.Any(b => b.Mutatie.MutatieNummer == f.MutatieNummer)),
                    IncassoCount = "0"
                });
            }

            return posten;
        }
    }

    public static class BoekhoudRoutes
    {
        public static void Map(Api api)
        {
            MapMutaties(api);
            MapReports(api);
            api.Post("v4/openposten/debiteuren", c => OpenPosten(c, true), PermissionKey.OpenPosten);
            api.Post("v4/openposten/crediteuren", c => OpenPosten(c, false), PermissionKey.OpenPosten);
            api.Get("v4/openposten/details/{relatieId:int}/{factuur}", c =>
            {
                var note = c.Adm.OpenPostNotes.FirstOrDefault(n => n.RelatieId == c.Id("relatieId") && n.FactuurNummer == c.Route("factuur"));
                return new OpenPostDetailsDto { Aanmaningen = note?.Aanmaningen ?? new List<OpenPostAanmaningDto>(), Opmerkingen = note?.Opmerkingen ?? new List<OpenPostOpmerkingDto>() };
            }, PermissionKey.OpenPosten);
        }

        private static void MapMutaties(Api api)
        {
            var key = PermissionKey.Mutaties;
            api.Post("v4/mutaties/filter", c =>
            {
                var f = c.Body<MutatieFilterRequestDto>();
                var rows = c.Adm.Mutaties.Where(m => Dates.Within(m.Datum, f.Period)
                    && (!f.MutNummerVan.HasValue || m.MutatieNummer >= f.MutNummerVan) && (!f.MutNummerTot.HasValue || m.MutatieNummer <= f.MutNummerTot)
                    && (!f.BedragVan.HasValue || m.Bedrag >= f.BedragVan) && (!f.BedragTot.HasValue || m.Bedrag <= f.BedragTot)
                    && (f.Soort == MutatieSoort.OpeningsSaldo || m.Soort == f.Soort)
                    && (f.RelatieId is null or 0 || m.RelatieId == f.RelatieId || m.MutatieRegels.Any(r => r.RelatieId == f.RelatieId))
                    && (string.IsNullOrEmpty(f.BtwCode) || m.MutatieRegels.Any(r => string.Equals(r.BtwCode, f.BtwCode, StringComparison.OrdinalIgnoreCase)))
                    && (string.IsNullOrEmpty(f.Factuur) || Paging.Matches(f.Factuur, new[] { m.FactuurNummer }.Concat(m.MutatieRegels.Select(r => r.Factuur)).ToArray()))
                    && (string.IsNullOrEmpty(f.Omschrijving) || Paging.Matches(f.Omschrijving, m.Omschrijving ?? "\0"))
                    && (string.IsNullOrEmpty(f.Boekstuk) || Paging.Matches(f.Boekstuk, m.Boekstuk ?? "\0"))
                    && Paging.Matches(f.SearchTerm, m.Omschrijving, m.FactuurNummer, m.Boekstuk, m.GrootboekRekeningCode, m.MutatieNummer.ToString(), RelatieRoutes.Naam(c.Adm, m.RelatieId)));
                var sorted = f.SortBy switch
                {
                    MutatieSortOptions.Datum => rows.Sort(m => m.Datum, f.SortDirection),
                    MutatieSortOptions.FactuurNummer => rows.Sort(m => Paging.NumberKey(m.FactuurNummer), f.SortDirection),
                    MutatieSortOptions.Bedrag => rows.Sort(m => m.Bedrag, f.SortDirection),
                    _ => rows.Sort(m => m.MutatieNummer, f.SortDirection)
                };
                return Paging.Page<MutatieDtoPagedResponse, MutatieDto>(f, sorted.ThenByDescending(m => m.MutatieNummer).Select(Json.Copy<MutatieDto>));
            }, key);

            api.Post("v4/mutaties", c =>
            {
                var mutatie = Json.Copy<Mutatie>(c.Body<CreateMutatieDto>());
                mutatie.MutatieNummer = 0;
                var file = c.Adm.Files.FirstOrDefault(x => x.Id == mutatie.BestandKoppelId);
                new Check("Validation").That(mutatie.BestandKoppelId is null or 0 || file != null, "BestandKoppelId", "Het gekoppelde bestand bestaat niet.");
                Journal.Store(c.Adm, mutatie);
                if (file != null)
                {
                    file.MutatieNummer = mutatie.MutatieNummer;
                }

                return Json.Copy<MutatieDetailsDto>(mutatie);
            }, key);

            api.Get("v4/mutaties/nextmutatiedata/{soort:int}", c =>
            {
                var soort = (MutatieSoort)c.Id("soort");
                var last = c.Adm.Mutaties.Where(m => m.Soort == soort).OrderByDescending(m => m.MutatieNummer).FirstOrDefault();
                var lastRegel = last?.MutatieRegels?.LastOrDefault();
                var rekening = Journal.Allowed(c.Adm, soort, false).FirstOrDefault(r => r.Id == last?.GrootboekRekeningId) ?? Journal.Allowed(c.Adm, soort, false).FirstOrDefault();
                var facturen = c.Adm.Mutaties.Where(m => m.Soort == MutatieSoort.FactuurVerstuurd).Select(m => m.FactuurNummer).Concat(c.Adm.Facturen.Select(f => f.FactuurNummer));
                return new NextMutatieDataDto
                {
                    Soort = (int)soort,
                    GrootboekRekeningId = rekening?.Id,
                    IsInclusiefBtw = last?.IsInclusiefBtw ?? false,
                    Datum = Dates.Today,
                    GrootboekTegenRekeningId = lastRegel?.TegenRekeningId,
                    Termijn = c.Adm.BetalingsTermijn,
                    BtwCode = lastRegel?.BtwCode ?? c.Adm.BtwCodes.FirstOrDefault(b => b.Soort == (soort == MutatieSoort.FactuurOntvangen || soort == MutatieSoort.GeldUitgegeven ? "inkoop" : "verkoop"))?.Code,
                    NextFactuur = soort == MutatieSoort.FactuurVerstuurd ? Paging.Next(facturen, $"{Dates.Today.Year}0001") : null,
                    Boekstuk = Paging.Next(c.Adm.Mutaties.Select(m => m.Boekstuk), "1")
                };
            }, key);
        }

        private static void MapReports(Api api)
        {
            api.Get("v4/dashboard/saldo/betalingsmiddelen", c =>
            {
                var boekingen = Journal.All(c.Adm);
                return new SaldoBetalingsMiddelenOverviewDto
                {
                    SaldoBetalingsmiddelen = Paging.Round(c.Adm.Rekeningen.Where(r => r.IsBetaalmiddel).Sum(r => Journal.Saldo(boekingen, r.Id, Dates.Day(DateTime.UtcNow))))
                };
            }, PermissionKey.Balans);

            api.Get("v4/saldo/betalingsmiddelendetails", c =>
            {
                var boekingen = Journal.All(c.Adm);
                return new SaldoBetalingsmiddelenDto { Saldi = c.Adm.Rekeningen.Where(r => r.IsBetaalmiddel).Select(r => Journal.SaldoDetails(boekingen, r)).ToList() };
            }, PermissionKey.Balans);

            api.Get("v4/dashboard/saldo/openposten", c =>
            {
                var today = Dates.Day(DateTime.UtcNow);
                return new OpenPostenSaldoOverviewDto
                {
                    OpenPostenTeOntvangen = Paging.Round(Journal.OpenPosten(c.Adm, true, today).Sum(p => p.OpenstaandBedrag ?? 0)),
                    OpenPostenTeBetalen = Paging.Round(Journal.OpenPosten(c.Adm, false, today).Sum(p => p.OpenstaandBedrag ?? 0))
                };
            }, PermissionKey.OpenPosten);

            api.Get("v4/dashboard/winstverlies", c =>
            {
                var resultaat = Journal.All(c.Adm).Where(b => b.Rekening.IsWinstEnVerlies).ToList();
                List<MaandResultaatDto> Jaar(int jaar) => Enumerable.Range(1, 12).Select(maand => new MaandResultaatDto
                {
                    Jaar = jaar,
                    Maand = maand,
                    Saldo = Paging.Round(-resultaat.Where(b => b.Datum.Year == jaar && b.Datum.Month == maand).Sum(b => b.Bedrag))
                }).ToList();
                return new WinstVerliesComparisonDto { ThisYear = Jaar(Dates.Today.Year), PreviousYear = Jaar(Dates.Today.Year - 1) };
            }, PermissionKey.WinstVerlies);

            api.Post("v4/balans", c =>
            {
                var request = c.Body<BalansRequestDto>();
                var end = request.EndDate == default ? Dates.Day(DateTime.UtcNow) : Dates.Day(request.EndDate);
                var boekingen = Journal.All(c.Adm).Where(b => b.Datum <= end).ToList();
                var regels = c.Adm.Rekeningen.Where(r => !r.IsWinstEnVerlies).Select((r, i) =>
                {
                    var saldo = Journal.Saldo(boekingen, r.Id);
                    return new BalansRegelDto
                    {
                        GrootboekId = r.Id, Order = i, Linetype = "Rekening", Group = r.Groep, GroupingKey = Key(r.Groep, request.ShowGroups), Code = r.Code, Omschrijving = r.Omschrijving,
                        Activa = r.IsActiva ? saldo : null,
                        Passiva = r.IsActiva ? null : -saldo
                    };
                }).Where(r => r.Activa != 0 && r.Passiva != 0).ToList();
                var activa = Paging.Round(regels.Sum(r => r.Activa ?? 0));
                var passiva = Paging.Round(regels.Sum(r => r.Passiva ?? 0));
                var verschil = Paging.Round(activa - passiva);
                return new BalansOverzichtDto
                {
                    EndDate = Dates.Utc(end),
                    TotalActiva = Math.Max(activa, passiva),
                    TotalPassiva = Math.Max(activa, passiva),
                    SaldoRegel = new BalansRegelDto
                    {
                        Linetype = "Saldo", Omschrijving = verschil >= 0 ? "Resultaat (winst)" : "Resultaat (verlies)",
                        Activa = verschil < 0 ? -verschil : null, Passiva = verschil >= 0 ? verschil : null
                    },
                    BalansGroups = regels.GroupBy(r => r.GroupingKey).Select(g => new BalansGroupDto
                    {
                        GroupKey = g.Key, GroupLabel = request.ShowGroups ? g.Key : "Balans", BalansRegels = g.ToList(),
                        GroupTotals = new BalansGroupTotalDto { TotalActiva = Paging.Round(g.Sum(r => r.Activa ?? 0)), TotalPassiva = Paging.Round(g.Sum(r => r.Passiva ?? 0)) }
                    }).ToList()
                };
            }, PermissionKey.Balans);

            api.Post("v4/winstverlies/overzicht", c =>
            {
                var request = c.Body<WinstEnVerliesRequestDto>();
                var period = new PeriodDto { StartDate = request.StartDate, EndDate = request.EndDate };
                var boekingen = Journal.All(c.Adm).Where(b => b.Rekening.IsWinstEnVerlies && Dates.Within(b.Datum, period)).ToList();
                var regels = c.Adm.Rekeningen.Where(r => r.IsWinstEnVerlies).Select(r => (r, saldo: Journal.Saldo(boekingen, r.Id))).Where(x => x.saldo != 0)
                    .Select(x => new WinstEnVerliesOverzichtRegelDto
                    {
                        GrootboekId = x.r.Id, GrootboekRekeningCode = x.r.Code, GrootboekRekeningOmschrijving = x.r.Omschrijving, Group = x.r.Groep,
                        GroupingKey = Key(x.r.Groep, request.ShowGroups), Type = x.r.Kind,
                        BedragVerlies = x.saldo > 0 ? x.saldo : null,
                        BedragWinst = x.saldo < 0 ? -x.saldo : null
                    }).ToList();
                var winst = Paging.Round(regels.Sum(r => r.BedragWinst ?? 0));
                var verlies = Paging.Round(regels.Sum(r => r.BedragVerlies ?? 0));
                var resultaat = Paging.Round(winst - verlies);
                return new WinstEnVerliesOverzichtResponseDto
                {
                    StartDate = request.StartDate,
                    EndDate = request.EndDate,
                    TotalWinst = winst,
                    TotalVerlies = verlies,
                    SaldoRegel = new WinstEnVerliesOverzichtRegelDto
                    {
                        GrootboekRekeningOmschrijving = resultaat >= 0 ? "Winst" : "Verlies", Type = "Saldo",
                        BedragVerlies = resultaat >= 0 ? resultaat : null, BedragWinst = resultaat < 0 ? -resultaat : null
                    },
                    WinstEnVerliesGroups = regels.GroupBy(r => r.GroupingKey).Select(g => new WinstEnVerliesGroupDto
                    {
                        GroupKey = g.Key, GroupLabel = request.ShowGroups ? g.Key : "Winst en verlies", WinstEnVerliesRegels = g.ToList(),
                        GroupTotals = new WinstEnVerliesGroupTotalDto { BedragWinst = Paging.Round(g.Sum(r => r.BedragWinst ?? 0)), BedragVerlies = Paging.Round(g.Sum(r => r.BedragVerlies ?? 0)) }
                    }).ToList()
                };
            }, PermissionKey.WinstVerlies);

            api.Post("v4/grootboek/overzicht", c =>
            {
                var request = c.Body<GrootboekOverzichtListRequestDto>();
                var rekening = c.Adm.Rekening(request.GrootboekId) ?? throw ApiError.NotFound("Deze grootboekrekening bestaat niet.");
                var period = request.Period ?? new PeriodDto { StartDate = new DateTime(Dates.Today.Year, 1, 1), EndDate = Dates.Today };
                var start = Dates.Day(period.StartDate);
                var boekingen = Journal.All(c.Adm).Where(b => b.Rekening.Id == rekening.Id).ToList();
                var inPeriod = boekingen.Where(b => Dates.Within(b.Datum, period)).OrderByDescending(b => b.Datum).ThenByDescending(b => b.Mutatie.MutatieNummer).ToList();
                var opening = Paging.Round(boekingen.Where(b => b.Datum < start).Sum(b => b.Bedrag));
                var response = Paging.Page<PagedGrootboekOverzichtDto, GrootboekOverzichtRegelDto>(request, inPeriod.Select(b => new GrootboekOverzichtRegelDto
                {
                    MutatieNummer = b.Mutatie.MutatieNummer, Datum = Dates.Utc(b.Datum), FactuurNummer = b.Factuur, Omschrijving = b.Mutatie.Omschrijving,
                    Bedrag = b.Bedrag, Type = b.Bedrag >= 0 ? "Debet" : "Credit"
                }));
                response.GrootboekId = rekening.Id;
                response.Period = period;
                response.Total = Paging.Round(inPeriod.Sum(b => b.Bedrag));
                response.Saldo = Paging.Round(opening + response.Total);
                response.OpeningsSaldoRegel = new GrootboekOverzichtRegelDto { Datum = Dates.Utc(start), Omschrijving = "Beginsaldo", Bedrag = opening, Type = "Beginsaldo" };
                return response;
            }, PermissionKey.Grootboek);

            api.Get("v4/grootboekrekeningen/{id:int}", c =>
            {
                var r = c.Adm.Rekening(c.Id()) ?? throw ApiError.NotFound("Deze grootboekrekening bestaat niet.");
                return new GrootboekDto { Id = r.Id, Code = r.Code, Omschrijving = r.Omschrijving };
            }, PermissionKey.Grootboek);
            api.Get("v4/grootboekrekeningen/{id:int}/saldo", c =>
                Journal.SaldoDetails(Journal.All(c.Adm), c.Adm.Rekening(c.Id()) ?? throw ApiError.NotFound("Deze grootboekrekening bestaat niet.")), PermissionKey.Grootboek);
        }

        private static string Key(string groep, bool showGroups) => showGroups ? groep ?? "Overig" : string.Empty;

        private static OpenPostenPagedResponseDto OpenPosten(Call c, bool debiteuren)
        {
            var f = c.Body<OpenPostenListRequestDto>();
            var rows = Journal.OpenPosten(c.Adm, debiteuren, Dates.Day(f.Per ?? DateTime.UtcNow))
                .Where(p => (f.IncludePaid || p.OpenstaandBedrag != 0)
                    && (!f.RelatieId.HasValue || p.RelatieId == f.RelatieId)
                    && Paging.Matches(f.SearchTerm, p.MutatieFactuurNummer, p.Bedrijf, p.RelatieCode, p.MutatieOmschrijving)).ToList();
            var sorted = f.SortBy switch
            {
                OpenPostenSortOptions.Relatie => rows.Sort(p => p.Bedrijf ?? string.Empty, f.SortDirection),
                OpenPostenSortOptions.Factuurnummer => rows.Sort(p => Paging.NumberKey(p.MutatieFactuurNummer), f.SortDirection),
                OpenPostenSortOptions.OpenstaandBedrag => rows.Sort(p => p.OpenstaandBedrag, f.SortDirection),
                OpenPostenSortOptions.Vervaldatum => rows.Sort(p => p.Vervaldatum, f.SortDirection),
                _ => rows.Sort(p => p.MutatieDatum, f.SortDirection)
            };
            var response = Paging.Page<OpenPostenPagedResponseDto, OpenPostDto>(f, sorted.ThenBy(p => p.MutatieNummer), "InvalidParameters");
            response.TotalBedrag = Paging.Round(rows.Sum(p => p.Bedrag ?? 0));
            response.TotalOpenstaandBedrag = Paging.Round(rows.Sum(p => p.OpenstaandBedrag ?? 0));
            return response;
        }
    }
}
