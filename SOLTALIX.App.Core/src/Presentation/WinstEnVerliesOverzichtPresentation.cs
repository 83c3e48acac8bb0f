/*
 * Extends WinstEnVerliesPresentationBase with a selected period, fixed in identity and changed in
 * place, and a show-groups flag that raises change notification when it is set.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Presentation
{
    public class WinstEnVerliesOverzichtPresentation
        : WinstEnVerliesPresentationBase, IWinstEnVerliesOverzichtPresentation
    {
        /// <summary>
        /// Built once from GebrokenBoekjaar of the logged-in user's current administratie. Because
        /// the reference is readonly, UpdatePeriod changes its dates, and GetSelectedPeriod returns
        /// the same instance on every call.
        /// </summary>
        private readonly Period _selectedPeriod;

        public bool ShowGroups => _showGroups;

        public WinstEnVerliesOverzichtPresentation(IWinstEnVerliesService winstEnVerliesService, IMapper mapper, IUserService userService)
            : base(winstEnVerliesService, mapper, userService)
        {
            _selectedPeriod = Period.GetBoekjaarPeriod(userService.LoggedInUser.CurrentAdministratie.GebrokenBoekjaar);
        }

        public void UpdatePeriod(Period period)
        {
            // A null period is ignored, so the current dates stay.
            if (period == null)
                return;

            _selectedPeriod.StartDate = period.StartDate;
            _selectedPeriod.EndDate = period.EndDate;
        }

        public Period GetSelectedPeriod()
        {
            return _selectedPeriod;
        }

        public void UpdateShowGroups(bool showGroups)
        {
            _showGroups = showGroups;
            // Raised so that views bound to ShowGroups refresh after the flag changes.
            RaisePropertyChanged(() => ShowGroups);
        }
    }
}
