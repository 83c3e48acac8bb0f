/*
 * Keeps the balance overview that a view shows. Initialize asks BalansService for the overview at
 * Date, grouped or not by ShowGroups, and stores it in Overzicht. Overzicht raises change
 * notifications, but Date and ShowGroups do not. UpdateDate and UpdateShowGroups only store the
 * new values, so Initialize must run again before Overzicht reflects them.
 */
using AutoMapper;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto.Enums;
using Microsoft.IdentityModel.Tokens;
using MvvmCross.Binding;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Presentation.BaseTypes;

namespace SOLTALIX.App.Core.Presentation
{
    public class BalansPresentation : PresentationBase, IBalansPresentation
    {
        private BalansOverzicht _overzicht;
        private bool _refreshing;

        protected override PermissionKey PermissionKey => PermissionKey.Balans;

        protected IMapper Mapper { get; }

        protected IBalansService BalansService { get; }

        public BalansOverzicht Overzicht
        {
            get => _overzicht;
            set => SetProperty(ref _overzicht, value);
        }

        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value);
        }
        public DateTime Date { get; private set; }
        public bool ShowGroups { get; private set; }

        public BalansPresentation(IBalansService balansService, IMapper mapper, IUserService userService)
            : base(userService)
        {
            BalansService = balansService;
            Mapper = mapper;
            // Starts on today's date, passed through the same ToUtcDate conversion that UpdateDate
            // applies.
            Date = DateTime.Today.ToUtcDate();
        }
        public async Task<ServiceResult> Initialize()
        {
            var result = await BalansService.GetOverzicht(Date, ShowGroups);
            if (result.Success)
            {
                Overzicht = Mapper.Map<BalansOverzicht, BalansOverzicht>(result.Result);
                return ServiceResult.SuccessResult();
            }

            // On failure the previous overview is dropped, so Overzicht does not keep data from an
            // earlier Date or ShowGroups. The failing result is handed to HandleServiceErrorResult
            // and then returned unchanged.
            Overzicht = null;
            HandleServiceErrorResult(result);
            return result;
        }

        public void UpdateDate(DateTime date)
        {
            Date = date.ToUtcDate();
        }
        public void UpdateShowGroups(bool showGroups)
        {
            ShowGroups = showGroups;
        }
    }
}
