// Stands in for the app's REST server: uren, activiteiten, projecten, stamdata and feedback.
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    public static class UrenRoutes
    {
        public static void Map(Api api)
        {
            var key = PermissionKey.EigenUren;
            api.Post("v4/uren/filter", c =>
            {
                var f = c.Body<UrenFilterRequestDto>();
                var rows = Visible(c).Where(u => Dates.Within(u.Datum, f.Period)
                    && (!f.MedewerkerId.HasValue || u.MedewerkerId == f.MedewerkerId)
                    && (!f.ProjectId.HasValue || u.ProjectId == f.ProjectId)
                    && (!f.ActiviteitId.HasValue || u.ActiviteitId == f.ActiviteitId)
                    && (f.FilterType != UrenFilterType.Uren || u.AantalUren > 0)
                    && (f.FilterType != UrenFilterType.Kilometers || u.AantalKilometers > 0)).ToList();
                var sorted = f.SortBy switch
                {
                    UrenSortOptions.Medewerker => rows.Sort(u => u.Medewerker ?? string.Empty, f.SortDirection),
                    UrenSortOptions.Project => rows.Sort(u => u.Project ?? string.Empty, f.SortDirection),
                    UrenSortOptions.Activiteit => rows.Sort(u => u.Activiteit ?? string.Empty, f.SortDirection),
                    _ => rows.Sort(u => u.Datum, f.SortDirection)
                };
                var response = Paging.Page<UrenPagedResponseDto, UurDto>(f, sorted.ThenByDescending(u => u.Id));
                response.TotalUren = Paging.Round(rows.Sum(u => u.AantalUren ?? 0));
                response.TotalKilometers = Paging.Round(rows.Sum(u => u.AantalKilometers ?? 0));
                return response;
            }, key);

            api.Get("v4/uren/{id:int}", c => Find(c, c.Id()), key);
            api.Post("v4/uren", c =>
            {
                var uur = Valid(c, c.Body<UurDto>());
                uur.Id = c.Adm.NextId("uren", c.Adm.Uren, u => u.Id);
                uur.InvoerDatum = DateTime.UtcNow;
                c.Adm.Uren.Add(uur);
                return uur;
            }, key);
            api.Put("v4/uren", c =>
            {
                var uur = c.Body<UurDto>();
                var stored = Find(c, uur.Id);
                uur = Valid(c, uur);
                uur.InvoerDatum = stored.InvoerDatum;
                c.Adm.Uren[c.Adm.Uren.IndexOf(stored)] = uur;
                return uur;
            }, key);
            api.Delete("v4/uren/{id:int}", c =>
            {
                var uur = Find(c, c.Id());
                c.Adm.Uren.Remove(uur);
                return uur;
            }, key);
            api.Get("v4/uren/nextdata", c =>
            {
                var last = c.Adm.Uren.Where(u => u.MedewerkerId == c.User.Id).OrderByDescending(u => u.InvoerDatum).FirstOrDefault();
                return new NextUurDataDto { Datum = Dates.Today, ActiviteitId = last?.ActiviteitId, ProjectId = last?.ProjectId };
            }, key);

            api.Post("v4/activiteiten", c =>
            {
                var activiteit = c.Body<ActiviteitDto>();
                new Check("ValidationError")
                    .Required(activiteit.Naam, "Naam", "De naam")
                    .MaxLength(activiteit.Naam, 50, "Naam", "De naam")
                    .That(c.Adm.Activiteiten.All(a => !string.Equals(a.Naam, activiteit.Naam.Trim(), StringComparison.OrdinalIgnoreCase)), "Naam", "Er bestaat al een activiteit met deze naam.")
                    .That(string.IsNullOrEmpty(activiteit.BtwCode) || c.Adm.Btw(activiteit.BtwCode) != null, "BtwCode", "Kies een geldige btw-code.")
                    .That(activiteit.GrootboekRekeningId == null || c.Adm.Rekening(activiteit.GrootboekRekeningId) != null, "GrootboekRekeningId", "Kies een geldige grootboekrekening.")
                    .That(!(activiteit.Uurtarief < 0) && !(activiteit.Kilometertarief < 0), "Uurtarief", "Een tarief mag niet negatief zijn.");
                activiteit.Id = c.Adm.NextId("activiteiten", c.Adm.Activiteiten, a => a.Id);
                activiteit.Naam = activiteit.Naam.Trim();
                c.Adm.Activiteiten.Add(activiteit);
                return activiteit;
            }, PermissionKey.UrenConfiguratie);

            api.Post("v4/projecten", c =>
            {
                var request = c.Body<ProjectWithUsersDto>();
                var project = request.Project ?? new ProjectDto();
                var userIds = request.UserIds ?? new List<int>();
                new Check("InvalidParameters")
                    .Required(project.Naam, "Naam", "De naam")
                    .MaxLength(project.Naam, 50, "Naam", "De naam")
                    .That(c.Adm.Projecten.All(p => !string.Equals(p.Project.Naam, project.Naam.Trim(), StringComparison.OrdinalIgnoreCase)), "Naam", "Er bestaat al een project met deze naam.")
                    .That(project.RelatieId is null or 0 || c.Adm.Relatie(project.RelatieId) != null, "RelatieId", "Deze relatie bestaat niet.")
                    .That(userIds.All(id => c.Adm.UserName(c.Store, id) != null), "UserIds", "Een gekozen medewerker bestaat niet.");
                project.Id = c.Adm.NextId("projecten", c.Adm.Projecten, p => p.Project.Id);
                project.Naam = project.Naam.Trim();
                project.RelatieId = project.RelatieId > 0 ? project.RelatieId : null;
                var stored = new ProjectWithUsersDto { Project = project, UserIds = userIds.Distinct().ToList() };
                c.Adm.Projecten.Add(stored);
                return stored;
            }, PermissionKey.UrenConfiguratie);

            api.Get("v4/btwcodes/verkoop", c => BtwCodes(c.Adm, "verkoop"));
            api.Get("v4/btwcodes/inkoop", c => BtwCodes(c.Adm, "inkoop"));
            api.Get("v4/eenheden", c => new EenhedenResponseDto { Eenheden = c.Adm.Eenheden });
            api.Get("v4/kostenplaatsen", c => new KostenplaatsenResponse { Kostenplaatsen = Tree(c.Adm.Kostenplaatsen, null) });
            api.Post("v4/feedback", c =>
            {
                var feedback = c.Body<SendFeedbackDto>();
                new Check("Validation").Required(feedback.FeedbackMessage, "FeedbackMessage", "Het bericht");
                c.Store.Feedback.Add(new FeedbackRow { Datum = DateTime.UtcNow, UserId = c.User.Id, Tekst = feedback.FeedbackMessage });
                return true;
            });
        }

        /// <summary>Users who are neither super nor accountant see only their own hours.</summary>
        private static IEnumerable<UurDto> Visible(Call c) =>
            c.Adm.Uren.Where(u => c.User.IsSuper || c.User.IsAccountant || u.MedewerkerId == c.User.Id);

        private static UurDto Find(Call c, int id) => Visible(c).FirstOrDefault(u => u.Id == id) ?? throw ApiError.NotFound("Deze uren bestaan niet.");

        private static UurDto Valid(Call c, UurDto uur)
        {
            var mayChooseUser = c.User.IsSuper || c.User.IsAccountant;
            uur.MedewerkerId = uur.MedewerkerId > 0 && mayChooseUser ? uur.MedewerkerId : c.User.Id;
            var activiteit = c.Adm.Activiteiten.FirstOrDefault(a => a.Id == uur.ActiviteitId);
            var project = c.Adm.Projecten.FirstOrDefault(p => p.Project.Id == uur.ProjectId);
            new Check("ModelStateValidation")
                .That(uur.Datum.HasValue, "Datum", "De datum is verplicht.")
                .That(activiteit != null, "ActiviteitId", "Kies een activiteit.")
                .That(project != null, "ProjectId", "Kies een project.")
                .That(c.Adm.UserName(c.Store, uur.MedewerkerId) != null, "MedewerkerId", "Kies een medewerker.")
                .That(uur.AantalUren > 0 || uur.AantalKilometers > 0, "AantalUren", "Vul uren of kilometers in.")
                .That(!(uur.AantalUren > 24) && !(uur.AantalUren < 0), "AantalUren", "Het aantal uren ligt tussen 0 en 24.")
                .That(!(uur.AantalKilometers < 0), "AantalKilometers", "Het aantal kilometers mag niet negatief zijn.")
                .MaxLength(uur.Opmerkingen, 500, "Opmerkingen", "De opmerking");
            uur.Medewerker = c.Adm.UserName(c.Store, uur.MedewerkerId);
            uur.Activiteit = activiteit.Naam;
            uur.Project = project.Project.Naam;
            return uur;
        }

        private static BtwCodeInfoResponseDto BtwCodes(AdministratieData adm, string soort) => new BtwCodeInfoResponseDto
        {
            BtwCodes = adm.BtwCodes.Where(b => b.Soort == soort || b.Soort == "beide").OrderBy(b => b.Volgorde).Select(Json.Copy<BtwCodeDto>).ToList()
        };

        private static List<KostenplaatsDto> Tree(List<KostenplaatsDto> all, int? parentId) => all.Where(k => k.ParentId == parentId).Select(k => new KostenplaatsDto
        {
            Id = k.Id, Omschrijving = k.Omschrijving, ParentId = k.ParentId, Kostenplaatsen = Tree(all, k.Id)
        }).ToList();
    }
}
