// Stands in for the app's REST server: offertes with their regels, voortgang and afspraken.
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    /// <summary>
    /// Registers the offerte endpoints on the Api, all under the Offertes permission key, working
    /// on the lists of the caller's administratie (c.Adm). The filter route narrows offertes by
    /// optional periods, ids, status and search term, sorts by the chosen key with id descending as
    /// a tiebreak, and pages the copies. Creating or updating an offerte, and every regel route
    /// including bulk, go through Save, which validates, fills the names, recomputes line and
    /// offerte totals through Totals, orders the regels by Volgorde and then adds or replaces the
    /// stored row. An update keeps the stored regels, voortgang, afspraken and creation data.
    /// Voortgang and afspraken are edited directly in the offerte's own lists, with ids from NextId
    /// taken across all offertes.
    /// </summary>
    public static class OfferteRoutes
    {
        public static void Map(Api api)
        {
            var key = PermissionKey.Offertes;
            api.Post("v4/offertes/filter", c =>
            {
                var f = c.Body<OffertesFilterRequestDto>();
                var rows = c.Adm.Offertes.Where(o => (f.DatumPeriod == null || Dates.Within(o.Datum, f.DatumPeriod))
                    && (f.VervaldatumPeriod == null || Dates.Within(o.Vervaldatum, f.VervaldatumPeriod))
                    && (!f.GebruikerId.HasValue || o.BehandelGebruikerId == f.GebruikerId)
                    && (!f.RelatieId.HasValue || o.RelatieId == f.RelatieId)
                    && (!f.StatusId.HasValue || o.StatusId == f.StatusId)
                    && Paging.Matches(f.SearchTerm, o.OfferteNummer, o.RelatieNaam, o.Kenmerk, o.StatusDisplayName));
                var sorted = f.SortBy switch
                {
                    OfferteSortOptions.OfferteNummer => rows.Sort(o => Paging.NumberKey(o.OfferteNummer), f.SortDirection),
                    OfferteSortOptions.RelatieNaam => rows.Sort(o => o.RelatieNaam ?? string.Empty, f.SortDirection),
                    OfferteSortOptions.TotaalIncl => rows.Sort(o => o.BedragInclusief, f.SortDirection),
                    OfferteSortOptions.TotaalExcl => rows.Sort(o => o.BedragExclusief, f.SortDirection),
                    _ => rows.Sort(o => o.Datum, f.SortDirection)
                };
                return Paging.Page<OfferteDtoPagedResponse, OfferteDto>(f, sorted.ThenByDescending(o => o.Id).Select(Json.Copy<OfferteDto>));
            }, key);

            api.Get("v4/offertes/{id:int}", c => Details(Find(c, c.Id())), key);

            api.Post("v4/offertes", c =>
            {
                var offerte = Json.Copy<Offerte>(c.Body<CreateOfferteDto>());
                offerte.Id = c.Adm.NextId("offertes", c.Adm.Offertes, o => o.Id);
                offerte.OfferteNummer = string.IsNullOrWhiteSpace(offerte.OfferteNummer) ? NextNummer(c.Adm) : offerte.OfferteNummer;
                offerte.AanmaakDatum = DateTime.UtcNow;
                offerte.AanmaakGebruikerNaam = c.User.Name;
                foreach (var regel in offerte.OfferteRegels ?? new List<OfferteRegelDto>())
                {
                    regel.Id = NextRegelId(c.Adm);
                    regel.OfferteId = offerte.Id;
                }

                Save(c, offerte, null);
                return Details(offerte);
            }, key);

            api.Put("v4/offertes", c =>
            {
                var update = c.Body<UpdateOfferteDto>();
                var stored = Find(c, update.Id);
                var offerte = Json.Copy<Offerte>(update);
                offerte.OfferteNummer = string.IsNullOrWhiteSpace(offerte.OfferteNummer) ? stored.OfferteNummer : offerte.OfferteNummer;
                offerte.OfferteRegels = stored.OfferteRegels;
                offerte.Voortgang = stored.Voortgang;
                offerte.Afspraken = stored.Afspraken;
                offerte.AanmaakDatum = stored.AanmaakDatum;
                offerte.AanmaakGebruikerNaam = stored.AanmaakGebruikerNaam;
                Save(c, offerte, stored);
                return Details(offerte);
            }, key);

            api.Delete("v4/offertes/{id:int}", c =>
            {
                var offerte = Find(c, c.Id());
                c.Adm.Offertes.Remove(offerte);
                return Json.Copy<OfferteDto>(offerte);
            }, key);

            api.Get("v4/offertes/nextdata", c => new NextOfferteDataDto { OfferteNummer = NextNummer(c.Adm) }, key);

            api.Post("v4/offertes/mail", c =>
            {
                var request = c.Body<OfferteEmailRequestDto>();
                var offerte = Find(c, request.OfferteId);
                var error = FactuurRoutes.Send(c.Store, request);
                if (error == null)
                {
                    // The sent mail goes into the offerte's voortgang, which the app reloads after sending.
                    var soort = c.Adm.VoortgangSoorten.FirstOrDefault(v => v.Naam == "E-mail") ?? c.Adm.VoortgangSoorten.FirstOrDefault();
                    offerte.Voortgang.Add(new OfferteVoortgangDto
                    {
                        Id = c.Adm.NextId("voortgang", c.Adm.Offertes.SelectMany(o => o.Voortgang), v => v.Id),
                        VoortgangsoortId = soort?.Id ?? 0,
                        VoortgangsoortNaam = soort?.Naam,
                        Onderwerp = request.Subject,
                        Datum = DateTime.UtcNow
                    });
                }

                return new EmailResponseDto { ErrorMessage = error };
            }, key);

            api.Get("v4/offertes/{id:int}/maildata/{sjabloonId:int}", c =>
            {
                var o = Find(c, c.Id());
                return FactuurRoutes.MailData(c, "offerte", o.RelatieId, new Dictionary<string, string>
                {
                    ["offertenummer"] = o.OfferteNummer,
                    ["offertedatum"] = FactuurRoutes.Datum(o.Datum),
                    ["vervaldatum"] = FactuurRoutes.Datum(o.Vervaldatum),
                    ["bedrag"] = Pdf.Money(o.BedragInclusief),
                    ["kenmerk"] = o.Kenmerk
                });
            }, key);

            api.Get("v4/offertes/{id:int}/download", c =>
            {
                var o = Find(c, c.Id());
                var lines = FactuurRoutes.Header(c.Adm, "OFFERTE " + o.OfferteNummer, c.Adm.Relatie(o.RelatieId)).Concat(new[]
                {
                    $"Datum: {FactuurRoutes.Datum(o.Datum)}   Geldig tot: {FactuurRoutes.Datum(o.Vervaldatum)}", $"Kenmerk: {o.Kenmerk}", o.NotitiePubliek ?? string.Empty, string.Empty
                });
                return Pdf.Render(lines.Concat(FactuurRoutes.Regels(o.OfferteRegels.Select(r => (r.Aantal, r.Omschrijving, r.BtwCode, r.RegelTotaalExclusief, r.RegelTotaalInclusief))))
                    .Concat(FactuurRoutes.Footer(o.BedragExclusief, o.BedragInclusief, o.TotalsPerBtwCode)));
            }, key);

            MapRegels(api, key);
            MapVoortgang(api, key);
            MapAfspraken(api, key);
        }

        private static void MapRegels(Api api, PermissionKey key)
        {
            api.Post("v4/offerteregels", c =>
            {
                var regel = Json.Copy<OfferteRegelDto>(c.Body<CreateUpdateOfferteRegelDto>());
                var offerte = Find(c, regel.OfferteId);
                regel.Id = NextRegelId(c.Adm);
                regel.Volgorde = string.IsNullOrEmpty(regel.Volgorde) ? (offerte.OfferteRegels.Count + 1).ToString() : regel.Volgorde;
                offerte.OfferteRegels.Add(regel);
                Save(c, offerte, offerte);
                return regel;
            }, key);

            api.Put("v4/offerteregels", c =>
            {
                var regel = Json.Copy<OfferteRegelDto>(c.Body<CreateUpdateOfferteRegelDto>());
                var offerte = OfferteOfRegel(c, regel.Id);
                regel.OfferteId = offerte.Id;
                offerte.OfferteRegels[offerte.OfferteRegels.FindIndex(r => r.Id == regel.Id)] = regel;
                Save(c, offerte, offerte);
                return regel;
            }, key);

            api.Delete("v4/offerteregels/{id:int}", c =>
            {
                var offerte = OfferteOfRegel(c, c.Id());
                var regel = offerte.OfferteRegels.First(r => r.Id == c.Id());
                offerte.OfferteRegels.Remove(regel);
                Save(c, offerte, offerte);
                return regel;
            }, key);

            api.Put("v4/offerteregels/bulk", c =>
            {
                var request = c.Body<UpdateMultipleOfferteregelsDto>();
                var offerte = Find(c, request.OfferteId);
                foreach (var changed in request.Regels ?? new List<OfferteRegelDto>())
                {
                    var index = offerte.OfferteRegels.FindIndex(r => r.Id == changed.Id);
                    new Check("Validation").That(index >= 0, "OfferteRegels", "Een gewijzigde offerteregel bestaat niet.");
                    changed.OfferteId = offerte.Id;
                    offerte.OfferteRegels[index] = changed;
                }

                Save(c, offerte, offerte);
                return Details(offerte);
            }, key);
        }

        private static void MapVoortgang(Api api, PermissionKey key)
        {
            const string path = "v4/offertes/{id:int}/voortgang";
            api.Get(path, c => new OfferteVoortgangResponseDto { OfferteId = c.Id(), Voortgang = Find(c, c.Id()).Voortgang.OrderByDescending(v => v.Datum).ToList() }, key);
            api.Get(path + "/{vid:int}", c => Json.Copy<OfferteVoortgangDetailsDto>(Voortgang(c)), key);
            api.Post(path, c =>
            {
                var offerte = Find(c, c.Id());
                var voortgang = ValidVoortgang(c, c.Body<CreateUpdateOfferteVoortgangDto>());
                voortgang.Id = c.Adm.NextId("voortgang", c.Adm.Offertes.SelectMany(o => o.Voortgang), v => v.Id);
                voortgang.Datum = DateTime.UtcNow;
                offerte.Voortgang.Add(voortgang);
                return Json.Copy<OfferteVoortgangDetailsDto>(voortgang);
            }, key);
            api.Put(path, c =>
            {
                var offerte = Find(c, c.Id());
                var voortgang = ValidVoortgang(c, c.Body<CreateUpdateOfferteVoortgangDto>());
                var index = offerte.Voortgang.FindIndex(v => v.Id == voortgang.Id);
                voortgang.Datum = index >= 0 ? offerte.Voortgang[index].Datum : throw ApiError.NotFound();
                offerte.Voortgang[index] = voortgang;
                return Json.Copy<OfferteVoortgangDetailsDto>(voortgang);
            }, key);
            api.Delete(path + "/{vid:int}", c =>
            {
                var voortgang = Voortgang(c);
                Find(c, c.Id()).Voortgang.Remove(voortgang);
                return voortgang;
            }, key);
        }

        private static void MapAfspraken(Api api, PermissionKey key)
        {
            const string path = "v4/offertes/{id:int}/afspraken";
            api.Get(path, c => new OfferteAfsprakenResponseDto { OfferteId = c.Id(), Afspraken = Find(c, c.Id()).Afspraken.OrderBy(a => a.Datum).ToList() }, key);
            api.Post(path, c =>
            {
                var afspraak = ValidAfspraak(c, c.Body<CreateUpdateOfferteAfspraakDto>());
                afspraak.Id = c.Adm.NextId("afspraken", c.Adm.Offertes.SelectMany(o => o.Afspraken), a => a.Id);
                Find(c, c.Id()).Afspraken.Add(afspraak);
                return afspraak;
            }, key);
            api.Put(path, c =>
            {
                var afspraak = ValidAfspraak(c, c.Body<CreateUpdateOfferteAfspraakDto>());
                var afspraken = Find(c, c.Id()).Afspraken;
                var index = afspraken.FindIndex(a => a.Id == afspraak.Id);
                afspraken[index >= 0 ? index : throw ApiError.NotFound()] = afspraak;
                return afspraak;
            }, key);
            api.Delete(path + "/{aid:int}", c =>
            {
                var afspraken = Find(c, c.Id()).Afspraken;
                var afspraak = afspraken.FirstOrDefault(a => a.Id == c.Id("aid")) ?? throw ApiError.NotFound();
                afspraken.Remove(afspraak);
                return afspraak;
            }, key);
        }

        private static Offerte Find(Call c, int id) => c.Adm.Offertes.FirstOrDefault(o => o.Id == id) ?? throw ApiError.NotFound("Deze offerte bestaat niet.");

        private static Offerte OfferteOfRegel(Call c, int regelId) =>
            c.Adm.Offertes.FirstOrDefault(o => o.OfferteRegels.Any(r => r.Id == regelId)) ?? throw ApiError.NotFound("Deze offerteregel bestaat niet.");

        private static OfferteVoortgangDto Voortgang(Call c) => Find(c, c.Id()).Voortgang.FirstOrDefault(v => v.Id == c.Id("vid")) ?? throw ApiError.NotFound();

        private static string NextNummer(AdministratieData adm) => Paging.Next(adm.Offertes.Select(o => o.OfferteNummer), $"{Dates.Today.Year}0001");

        private static int NextRegelId(AdministratieData adm) => adm.NextId("offerteregels", adm.Offertes.SelectMany(o => o.OfferteRegels), r => r.Id);

        private static OfferteDetailsDto Details(Offerte offerte) => Json.Copy<OfferteDetailsDto>(offerte);

        private static OfferteVoortgangDto ValidVoortgang(Call c, CreateUpdateOfferteVoortgangDto dto)
        {
            new Check("Validation")
                .That(c.Adm.VoortgangSoorten.Any(v => v.Id == dto.VoortgangsoortId), "VoortgangsoortId", "Kies een soort voortgang.")
                .Required(dto.Onderwerp, "Onderwerp", "Het onderwerp");
            var voortgang = Json.Copy<OfferteVoortgangDto>(dto);
            voortgang.VoortgangsoortNaam = c.Adm.VoortgangSoorten.First(v => v.Id == dto.VoortgangsoortId).Naam;
            return voortgang;
        }

        private static OfferteAfspraakDto ValidAfspraak(Call c, CreateUpdateOfferteAfspraakDto dto)
        {
            var medewerker = c.Adm.UserName(c.Store, dto.MedewerkerId);
            new Check("Validation")
                .That(medewerker != null, "MedewerkerId", "Kies een medewerker.")
                .Required(dto.Onderwerp, "Onderwerp", "Het onderwerp")
                .That(dto.Datum != default, "Datum", "De datum is verplicht.");
            var afspraak = Json.Copy<OfferteAfspraakDto>(dto);
            afspraak.Medewerker = medewerker;
            return afspraak;
        }

        /// <summary>Validates the offerte, computes its regels and totals, and stores it in place of the old row.</summary>
        private static void Save(Call c, Offerte offerte, Offerte stored)
        {
            var adm = c.Adm;
            var relatie = adm.Relatie(offerte.RelatieId);
            var status = adm.OfferteStatussen.FirstOrDefault(s => s.Id == offerte.StatusId);
            offerte.BehandelGebruikerId = offerte.BehandelGebruikerId > 0 ? offerte.BehandelGebruikerId : c.User.Id;
            offerte.OfferteRegels ??= new List<OfferteRegelDto>();
            new Check("Validation")
                .That(relatie != null, "RelatieId", "Kies een relatie.")
                .That(status != null, "StatusId", "Kies een status.")
                .That(offerte.Datum != default, "Datum", "De datum is verplicht.")
                .That(offerte.Vervaldatum == default || Dates.Day(offerte.Vervaldatum) >= Dates.Day(offerte.Datum), "Vervaldatum", "De vervaldatum ligt voor de offertedatum.")
                .That(adm.UserName(c.Store, offerte.BehandelGebruikerId) != null, "BehandelGebruikerId", "Kies een behandelaar.")
                .That(offerte.OfferteRegels.All(r => adm.Btw(r.BtwCode) != null), "BtwCode", "Kies een geldige btw-code.")
                .That(offerte.OfferteRegels.All(r => !string.IsNullOrWhiteSpace(r.Omschrijving)), "Omschrijving", "De omschrijving is verplicht.")
                .MaxLength(offerte.Kenmerk, 50, "Kenmerk", "Het kenmerk");
            offerte.SjabloonId = offerte.SjabloonId > 0 ? offerte.SjabloonId : adm.OfferteSjablonen.FirstOrDefault()?.Id ?? 0;
            offerte.RelatieNaam = relatie.Bedrijf;
            offerte.StatusDisplayName = status.Naam;
            offerte.BehandelGebruikerNaam = adm.UserName(c.Store, offerte.BehandelGebruikerId);
            foreach (var r in offerte.OfferteRegels)
            {
                (r.RegelTotaalExclusief, r.RegelTotaalInclusief) =
                    Totals.Line(adm, r.BtwCode, r.Aantal, r.PrijsPerEenheidExclusief, r.PrijsPerEenheidInclusief, r.Korting, r.KortingIsPerc, offerte.InclusiefBtw);
            }

            offerte.OfferteRegels = offerte.OfferteRegels.OrderBy(r => Paging.NumberKey(r.Volgorde)).ToList();
            (offerte.BedragExclusief, offerte.BedragInclusief, offerte.TotalsPerBtwCode) =
                Totals.Sum(adm, offerte.OfferteRegels.Select(r => (r.BtwCode, r.RegelTotaalExclusief, r.RegelTotaalInclusief)));
            if (stored == null)
            {
                adm.Offertes.Add(offerte);
            }
            else if (stored != offerte)
            {
                adm.Offertes[adm.Offertes.IndexOf(stored)] = offerte;
            }
        }
    }
}
