// Stands in for the app's REST server: the picker lists, built from the stored tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    /// <summary>
    /// Registers the GET picker-list endpoints, none with a permission key, each built by List from
    /// a table of the caller's administratie or from the store's users, filtered and sometimes
    /// ordered beforehand. List turns each row into an item with an id, a display name and indexed
    /// extra values, and drops items that don't match the query parameter; numeric ids are left out
    /// of that match. It then numbers the remaining items with a five-digit Order, so the fourth
    /// item gets "00003". Named and Rekeningen share the mapping for named tables and ledger
    /// accounts, and Rekeningen sorts by Paging.NumberKey of the code.
    /// </summary>
    public static class PickerRoutes
    {
        public static void Map(Api api)
        {
            api.Get("v4/activiteiten/pickerlist", c => List(c, c.Adm.Activiteiten.Where(a => a.Actief), a => a.Id.ToString(), a => a.Naam));
            api.Get("v4/users/pickerlist", c => List(c, c.Store.Users.Where(u => u.Administraties.Contains(c.Adm.Info.Id)), u => u.Id.ToString(), u => u.Name));
            api.Get("v4/btwcodes/verkoop/pickerlist", c => BtwCodes(c, "verkoop"));
            api.Get("v4/btwcodes/inkoop/pickerlist", c => BtwCodes(c, "inkoop"));
            api.Get("v4/btwcodes/all/pickerlist", c => BtwCodes(c, null));
            api.Get("v4/projecten/pickerlist", c =>
            {
                var byUser = string.Equals(c.Query("byUser"), "true", StringComparison.OrdinalIgnoreCase);
                var userId = int.TryParse(c.Query("userId"), out var id) ? id : c.User.Id;
                return List(c, c.Adm.Projecten.Where(p => p.Project.Actief && (!byUser || p.UserIds.Contains(userId))), p => p.Project.Id.ToString(), p => p.Project.Naam,
                    ("Omschrijving", p => p.Project.Omschrijving), ("Relatie", p => RelatieRoutes.Naam(c.Adm, p.Project.RelatieId)));
            });
            Named(api, "v4/mailinglijsten/pickerlist", a => a.MailingLijsten);
            Named(api, "v4/factuursjablonen/pickerlist", a => a.FactuurSjablonen);
            Named(api, "v4/offertesjablonen/pickerlist", a => a.OfferteSjablonen);
            Named(api, "v4/offertestatussen/pickerlist", a => a.OfferteStatussen);
            Named(api, "v4/voortgangsoorten/pickerlist", a => a.VoortgangSoorten);
            api.Get("v4/emailsjablonen/factuur/pickerlist", c => List(c, c.Adm.EmailSjablonen.Where(s => s.Soort == "factuur"), s => s.Id.ToString(), s => s.Naam));
            api.Get("v4/emailsjablonen/offerte/pickerlist", c => List(c, c.Adm.EmailSjablonen.Where(s => s.Soort == "offerte"), s => s.Id.ToString(), s => s.Naam));

            api.Get("v4/relaties/pickerlist", c => List(c, c.Adm.Relaties.Where(r => !r.Inactief).OrderBy(r => r.Bedrijf), r => r.Id.ToString(), r => r.Bedrijf,
                ("Code", r => r.Code), ("Adres", r => r.Adres), ("Postcode.Plaats", r => $"{r.Postcode} {r.Plaats}".Trim())));
            api.Get("v4/artikelen/pickerlist", c => List(c, c.Adm.Artikelen.OrderBy(a => a.Code), a => a.Id.ToString(), a => a.Omschrijving,
                ("Code", a => a.Code), ("PrijsExclusief", a => a.PrijsExclusief?.ToString("0.00", CultureInfo.InvariantCulture))));
            api.Get("v4/standaardfacturen/pickerlist", c => List(c, c.Adm.StandaardFacturen, s => s.Id.ToString(), s => s.StandaardFactuurNaam));

            Rekeningen(api, "v4/grootboekrekeningen/tegenrekeningen/pickerlist", (c, r) => !r.IsSpecial);
            Rekeningen(api, "v4/grootboekrekeningen/debiteurenrekeningen/pickerlist", (c, r) => r.Kind == "Debiteuren");
            Rekeningen(api, "v4/grootboekrekeningen/crediteurenrekeningen/pickerlist", (c, r) => r.Kind == "Crediteuren");
            Rekeningen(api, "v4/grootboekrekeningen/mutaties/{soort:int}/pickerlist", (c, r) => Journal.Allowed(c.Adm, (MutatieSoort)c.Id("soort"), false).Contains(r));
            Rekeningen(api, "v4/grootboekrekeningen/mutaties/{soort:int}/tegenrekeningen/pickerlist", (c, r) => Journal.Allowed(c.Adm, (MutatieSoort)c.Id("soort"), true).Contains(r));
        }

        private static void Named(Api api, string path, Func<AdministratieData, List<Named>> table) =>
            api.Get(path, c => List(c, table(c.Adm), n => n.Id.ToString(), n => n.Naam));

        private static void Rekeningen(Api api, string path, Func<Call, Rekening, bool> allowed) =>
            api.Get(path, c => List(c, c.Adm.Rekeningen.Where(r => allowed(c, r)).OrderBy(r => Paging.NumberKey(r.Code)), r => r.Id.ToString(), r => r.DisplayName,
                ("Code", r => r.Code), ("Omschrijving", r => r.Omschrijving)));

        private static PickerListResponseDto BtwCodes(Call c, string soort) =>
            List(c, c.Adm.BtwCodes.Where(b => soort == null || b.Soort == soort || b.Soort == "beide").OrderBy(b => b.Volgorde), b => b.Code, b => b.Omschrijving,
                ("BtwPercentage", b => b.Percentage?.ToString(CultureInfo.InvariantCulture)));

        /// <summary>Items in the given order (that order is sent along); the query parameter filters case-insensitively on id, name and extra values.</summary>
        private static PickerListResponseDto List<T>(Call c, IEnumerable<T> rows, Func<T, string> id, Func<T, string> name, params (string property, Func<T, string> value)[] extra)
        {
            var query = c.Query("query");
            var items = rows.Select(r => new PickerItemDto
            {
                Id = id(r),
                DisplayName = name(r),
                ExtraInfoValues = extra.Select((e, i) => new PickerItemExtraInfoValueDto { Index = i, PropertyName = e.property, Value = e.value(r) }).ToList()
            }).Where(p => Paging.Matches(query, new[] { int.TryParse(p.Id, out _) ? null : p.Id, p.DisplayName }.Concat(p.ExtraInfoValues.Select(e => e.Value)).ToArray())).ToList();
            for (var i = 0; i < items.Count; i++)
            {
                items[i].Order = i.ToString("D5");
            }

            return new PickerListResponseDto { Items = items };
        }
    }
}
