/*
 * Presents the leden list on top of the shared relatie list logic. It builds a LedenRequestDto
 * that filters on active state according to a toggle, and it tells the base class whether a create
 * needs a full reload. The base class calls GetFilterRequest on every initialize, load-more and
 * reload, and calls ShouldReloadAfterCreate inside Create. A change to the toggle therefore
 * affects the next fetch and the next create.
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
    public class LedenPresentation : RelatieBasePresentation, ILedenPresentation
    {
        /// <summary>
        /// Backing field for the toggle. It starts false, so the first request asks for active
        /// leden only.
        /// </summary>
        private bool _includeInactieveLeden;

        public override string CollectionMessage => GetCollectionMessage("leden");

        public LedenPresentation(ILedenService service, IMapper mapper, ILogService logService, IUserService userService,
            ICustomFieldService customFieldService, ISnackbar snackbar)
            : base(service, mapper, logService, userService, customFieldService, snackbar)
        {
        }

        public override bool IncludeInactieveLeden
        {
            get => _includeInactieveLeden;
            // SetProperty raises change notification for bindings. This setter does not fetch any
            // data itself.
            set => SetProperty(ref _includeInactieveLeden, value);
        }

        public Task AddLid()
        {
            // Passing true opens the form in lid mode, and the completion snackbar then uses the
            // LidAdded text.
            return AddRelatie(true);
        }

        protected override IListRequestDto GetFilterRequest()
        {
            // All returns active and inactive members; Active hides inactive ones.
            var ledenActiveType = IncludeInactieveLeden
                ? LedenActiveType.All
                : LedenActiveType.Active;

            // The sort is fixed to Bedrijf ascending, which matches the client-side sort in the
            // base class.
            return new LedenRequestDto
            {
                SearchTerm = SearchTerm,
                LedenActiveType = ledenActiveType,
                SortBy = RelatieSortOptions.Bedrijf,
                SortDirection = ListSortDirection.Ascending
            };
        }

        protected override bool ShouldReloadAfterCreate()
        {
            // Returns true when inactive leden are shown, so Create does a full reload. Otherwise
            // Create passes true as the service's last argument and refreshes the list from
            // storage.
            return IncludeInactieveLeden;
        }
    }
}
