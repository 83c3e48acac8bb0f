/*
 * Loads ledger balance details from the saldo service, maps them into an observable list and
 * builds a one-group overview whose total is the sum of the balances. InitializeTask drives this:
 * after a successful, non-null result it replaces Observables and only then derives Overview, so
 * the overview matches the list just assigned. The collection message defers to the base while
 * busy or in error, otherwise it reports an empty list or nothing.
 */
namespace SOLTALIX.App.Core.Presentation
{
    using System.Linq;
    using System.Threading.Tasks;
    using AutoMapper;
    using SOLTALIX.App.Core.Models;
    using SOLTALIX.App.Core.Models.Enums;
    using SOLTALIX.App.Core.Models.View;
    using SOLTALIX.App.Core.Presentation.BaseTypes;
    using SOLTALIX.App.Core.Presentation.Interfaces;
    using SOLTALIX.App.Core.Services.BaseTypes;
    using SOLTALIX.App.Core.Services.Interfaces;
    using MvvmCross.ViewModels;

    public class SaldoBetalingsMiddelenPresentation : ListPresentationBase<GrootboekSaldoDetails>, ISaldoBetalingsMiddelenPresentation
    {
        private readonly ISaldoService _saldoService;
        private readonly IMapper _mapper;

        protected override PermissionKey PermissionKey => PermissionKey.Balans;

        public SaldoBetalingsMiddelenPresentation(
            ISaldoService saldoService,
            IMapper mapper,
            IUserService userService)
            : base(userService)
        {
            _saldoService = saldoService;
            _mapper = mapper;
        }

        public override string CollectionMessage => GetCollectionMessage("mutaties");

        /// <summary>
        /// The whole list comes from a single service call, so no further data is offered.
        /// </summary>
        public override bool MoreDataAvailable => false;

        private SaldoBetalingsMiddelenOverview _overview;
        public SaldoBetalingsMiddelenOverview Overview
        {
            get { return _overview; }
            set { SetProperty(ref _overview, value); }
        }

        protected override async Task<ServiceResult> InitializeTask()
        {
            var result = await _saldoService.GetSaldoDetails();

            // A failed or null result leaves the previous Observables and Overview as they were,
            // but the result is still returned to the caller.
            if (result.Success && result.Result != null)
            {
                Observables = _mapper.Map<MvxObservableCollection<GrootboekSaldoDetails>>(result.Result);
                CreateOverview();
            }

            return result;
        }

        private void CreateOverview()
        {
            // The sum is nullable through the null-conditional, and GetValueOrDefault turns that
            // into zero; balances of 100 and -40 give a total of 60.
            var totaal = Observables?.Sum(x => x.Saldo);
            Overview = new SaldoBetalingsMiddelenOverview
            {
                Groups = new System.Collections.Generic.List<SaldoBetalingsMiddelenGroup>
                {
                    new SaldoBetalingsMiddelenGroup
                    {
                        // Every row goes into this one group.
                        GrootBoekSaldoDetails = Observables.ToList()
                    }
                },
                Totaal = totaal.GetValueOrDefault()
            };
        }

        public override void CancelInitialize()
        {
            _saldoService.CancelGetData();
        }

        public override string GetCollectionMessage(string entityName = null)
        {
            // While loading, or once an error is set, the base message takes precedence over the
            // empty-list text.
            if (Busy || !string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return base.GetCollectionMessage(entityName);
            }

            if (Observables == null || !Observables.Any())
            {
                return BaseTextSource.GetText("NoItemsToShowMessage", entityName);
            }

            // A populated list carries no message.
            return string.Empty;
        }
    }
}
