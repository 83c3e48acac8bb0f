using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Core.Services
{
    /// <summary>
    /// The Saldo service class is responsible for retrieving and caching saldo data
    /// </summary>
    public class SaldoService : ServiceBase, ISaldoService
    {
        private readonly ISaldoClient _saldoClient;
        private readonly ISaldoDao _saldoDao;
        private readonly IMapper _mapper;

        private const string ErrorMessageGetDataErrorOccured = "Getting the saldo details failed";

        private CancellationTokenSource _getDataTokenSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaldoService"/> class.
        /// </summary>
        /// <param name="saldoClient">The saldo client</param>
        /// <param name="saldoDao">The saldo dao.</param>
        /// <param name="mapper">The mapper.</param>
        public SaldoService(ISaldoClient saldoClient, ISaldoDao saldoDao, IMapper mapper)
        {
            _saldoClient = saldoClient;
            _saldoDao = saldoDao;
            _mapper = mapper;

            SetupFormattedErrors("Saldo betalingsmiddelen", false);
        }

        /// <summary>
        /// Get the saldo groups
        /// </summary>
        public async Task<ServiceResult<IList<GrootboekSaldoDetails>>> GetSaldoDetails()
        {
            // A new source is created per call, and CancelGetData cancels whichever call started
            // last. With overlapping calls, the first one to finish clears the field for both.
            _getDataTokenSource = new CancellationTokenSource();

            try
            {
                var saldoDetailsResult = await _saldoClient.GetSaldoBetalingsMiddelenDetails(_getDataTokenSource.Token);
                if (saldoDetailsResult.Success)
                {
                    // add to the storage                    
                    var domainSaldoDetails = saldoDetailsResult.Saldi.Select(saldo => _mapper.Map<GrootboekSaldoDetails>(saldo)).ToList();

                    // Storage is updated only on success, so a cancelled or failed fetch keeps the
                    // previously cached balances.
                    _saldoDao.AddRange(domainSaldoDetails);

                    // return to caller
                    return ServiceResult.SuccessResult((IList<GrootboekSaldoDetails>)domainSaldoDetails);
                }

                return DefaultErrorResult<ServiceResult<IList<GrootboekSaldoDetails>>>(saldoDetailsResult);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<IList<GrootboekSaldoDetails>>>(e, ErrorMessageGetDataErrorOccured);
            }
            finally
            {
                // The field is cleared on every exit path so a later CancelGetData does nothing
                // once the fetch is over. The source is not disposed.
                _getDataTokenSource = null;
            }
        }

        /// <summary>
        /// Cancels the executing Get operations
        /// </summary>
        public void CancelGetData()
        {
            // The null check covers the case where no fetch is running.
            _getDataTokenSource?.Cancel();
        }
    }
}
