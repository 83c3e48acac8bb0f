/*
 * Base for WinstEnVerlies presentations, tied to the WinstVerlies permission, that load an
 * overzicht for a period. Initialize clears Overzicht, fetches from the service with the grouping
 * flag, maps a successful result into Overzicht and hands failures to the shared error handling.
 * Refreshing keeps a second load from starting while one runs.
 */
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    /// <summary>
    /// Basis voor de winst & verliespresentaties
    /// </summary>
    public abstract class WinstEnVerliesPresentationBase : PresentationBase, IWinstEnVerliesPresentationBase
    {
        #region Fields
        private WinstEnVerliesOverzicht _overzicht;

        /// <summary>
        /// Whether the service should group the overview; it starts false and is protected so
        /// subclasses can change it before calling Initialize.
        /// </summary>
        protected bool _showGroups;
        private bool _refreshing;
        #endregion

        #region Properties
        protected override PermissionKey PermissionKey => PermissionKey.WinstVerlies;

        protected IWinstEnVerliesService WinstEnVerliesService { get; }
        protected IMapper Mapper { get; }


        #endregion

        #region Constructors
        protected WinstEnVerliesPresentationBase(IWinstEnVerliesService winstEnVerliesService, IMapper mapper, IUserService userService) : base(userService)
        {
            _showGroups = false;

            WinstEnVerliesService = winstEnVerliesService;
            Mapper = mapper;
        }
        #endregion


        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value);
        }

        public WinstEnVerliesOverzicht Overzicht
        {
            get => _overzicht;
            set => SetProperty(ref _overzicht, value);

        }

        public async Task<ServiceResult> Initialize(Period period)
        {
            // A call during a running load returns success at once without fetching, so that
            // caller gets no new data.
            if (Refreshing)
            {
                return ServiceResult.SuccessResult();
            }
            
            // Clearing first keeps stale figures from showing during the load, and Overzicht stays
            // null if the load fails.
            Overzicht = null;
            Refreshing = true;

            ServiceResult<WinstEnVerliesOverzicht> response;
            try
            {
                response = await WinstEnVerliesService.GetOverzicht(period, _showGroups);
            }
            finally
            {
                // Reset before the result is checked, so neither a failed response nor an
                // exception from the service leaves Refreshing true.
                Refreshing = false;
            }

            if (response.Success)
            {
                Overzicht = Mapper.Map<WinstEnVerliesOverzicht>(response.Result);
                return ServiceResult.SuccessResult();
            }

            // The base handler logs and may alert, then marks this same response handled; it is
            // returned with Success false so callers can still react.
            HandleServiceErrorResult(response);
            return response;
        }
    }
}
