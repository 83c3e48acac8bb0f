using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// A client whose list is read page by page from PaginationEndpoint.
    /// </summary>
    public abstract class PagedClientBase<TPagedResponse, TDto> : ClientBase, IPagedClient<TPagedResponse>
        where TPagedResponse : BaseDto, IPagedResponse<TDto>, new()
    {
        protected PagedClientBase(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        /// <summary>
        /// Where GetItems posts the list request when no endpoint is given.
        /// </summary>
        protected virtual string PaginationEndpoint => null;

        public virtual Task<TPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, CancellationToken cancellationToken = default)
        {
            return Post<IListRequestDto, TPagedResponse>(listRequest, endpoint ?? PaginationEndpoint, cancellationToken: cancellationToken, addCulture: false);
        }
    }
}
