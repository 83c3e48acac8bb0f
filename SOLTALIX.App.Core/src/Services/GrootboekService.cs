/*
 * Fetches a general-ledger overview in pages and looks up code, description and balance for a
 * single ledger account by id. PaginatedServiceBase runs the paging. This class supplies the
 * mapping in ProcessItems, and it stores paging state per ledger account and period, keyed by the
 * same discriminator on save and on read. Nothing is kept locally, so reading from storage always
 * reports NotFound. The two lookup methods never throw: any failure or exception ends in a tuple
 * of nulls.
 */
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class GrootboekService : PaginatedServiceBase<PagedGrootboekOverzichtDto, GrootboekOverzichtRegelDto, GrootboekOverzichtRegel, GrootboekOverzicht>, IGrootboekService
    {
        private readonly IGrootboekClient _grootboekClient;
        private readonly ILogService _logService;

        public GrootboekService(IGrootboekClient grootboekClient, IMapper mapper, IPagingInformationDao pagingInformationDao)
            : base(grootboekClient, mapper, pagingInformationDao)
        {
            _grootboekClient = grootboekClient;

            // Sets the subject text used in this service's formatted error messages.
            SetupFormattedErrors("het grootboek overzicht");
        }

        protected override ServiceResult<GrootboekOverzicht> ProcessItems(PagedGrootboekOverzichtDto response, bool overwrite)
        {
            // Maps the whole paged response to one overview model rather than storing its rows,
            // because nothing is persisted locally.
            var grootboekCodeOverzicht = Mapper.Map<Models.GrootboekOverzicht>(response);

            OnSuccessfulResponse(response);

            return ServiceResult.SuccessResult(grootboekCodeOverzicht);
        }

        /// <summary>
        /// The overview is not stored locally, so there is nothing to read without a request.
        /// </summary>
        public override ServiceResult<GrootboekOverzicht> GetDataFromStorage()
        {
            return new ServiceResult<GrootboekOverzicht> { Error = ServiceErrorType.NotFound };
        }

        protected override void SavePagingInformation(PagedGrootboekOverzichtDto response)
        {
            // Paging is kept per ledger account and period, so each overview keeps its own
            // position; GetPagingInformation must build the same key to find it.
            var discriminator = PagingDiscriminator(response.GrootboekId, response.Period);
            PagingInformationDao.SavePagingInformation<Models.GrootboekOverzicht>(response.PagingInformation(), discriminator);
        }


        protected override PagingInformation GetPagingInformation(IListRequestDto listRequest = null)
        {
            // Only a GrootboekOverzichtListRequestDto carries the account and period; any other
            // request, or none, reads the paging entry that has no discriminator.
            if (listRequest is GrootboekOverzichtListRequestDto request)
            {
                var discriminator = PagingDiscriminator(request.GrootboekId, request.Period);
                return PagingInformationDao.GetPagingInformation<Models.GrootboekOverzicht>(discriminator);
            }

            return PagingInformationDao.GetPagingInformation<Models.GrootboekOverzicht>();
        }

        private string PagingDiscriminator(int grootboekId, PeriodDto period)
        {
            // Joins the account id and period string with no separator; with id 42 and a null
            // period, the key is just "42".
            return $"{grootboekId}{period?.ToPeriodString()}";
        }

        public async Task<(string code, string omschrijving)> GetGrootboekData(int id)
        {
            try
            {
                var grootboek = await _grootboekClient.GetGrootboekData(id);
                // An unsuccessful response falls through to the null pair below, the same as an
                // exception.
                if (grootboek.Success)
                {
                    return (grootboek.Code, grootboek.Omschrijving);
                }
            }
            catch (Exception ex)
            {
                _logService?.Error(
                        this,
                        "Unable to get Grootboek code and omschijving",
                        ex,
                        $"{nameof(GetGrootboekData)}");
            }

            return (null, null);
        }

        public async Task<(string code, string omschrijving, double? saldo)> GetGrootboekSaldo(int id)
        {
            try
            {
                var saldoDetails = await _grootboekClient.GetGrootboekSaldo(id);
                if (saldoDetails.Success)
                {
                    return (saldoDetails.Code, saldoDetails.Omschrijving, saldoDetails.Saldo);
                }
            }
            catch (Exception ex)
            {
                _logService?.Error(
                    this,
                    "Unable to get Grootboek saldo",
                    ex,
                    $"{nameof(GetGrootboekSaldo)}");
            }

            // Callers get all three values as null when the balance could not be fetched, so a
            // null saldo means no data, not a zero balance.
            return (null, null, null);
        }
    }
}
