/*
 * Presents the general relatie list. It builds a RelatiesRequestDto with the search term and a
 * fixed Bedrijf ascending sort, and it always asks the base class for a full reload after create.
 * It has no inactive filter, so IncludeInactieveLeden always reads false.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Presentation.Relaties
{
    public class RelatiePresentation : RelatieBasePresentation, IRelatiePresentation
    {
        public override string CollectionMessage => GetCollectionMessage("relaties");

        public RelatiePresentation(IRelatieService relatieService, IMapper mapper, ILogService logService, IUserService userService,
            ICustomFieldService customFieldService, ISnackbar snackbar)
            : base(relatieService, mapper, logService, userService, customFieldService, snackbar)
        {
        }

        /// <summary>
        /// The getter is fixed to false and the setter discards the value, so no binding can turn
        /// on an inactive filter here.
        /// </summary>
        public override bool IncludeInactieveLeden { get => false; set { } }

        public Task AddRelatie()
        {
            // Passing false opens the form in non-lid mode, and the completion snackbar then uses
            // the Added text.
            return AddRelatie(false);
        }

        protected override IListRequestDto GetFilterRequest()
        {
            return new RelatiesRequestDto
            {
                SearchTerm = SearchTerm,
                SortBy = RelatieSortOptions.Bedrijf,
                SortDirection = ListSortDirection.Ascending
            };
        }

        protected override bool ShouldReloadAfterCreate()
        {
            // Because this returns true, Create on an initialized list passes false to the
            // service, reloads all pages and scrolls to the new relatie.
            return true;
        }
    }
}
