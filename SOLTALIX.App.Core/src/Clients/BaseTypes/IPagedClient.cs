using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// A client that serves a list page by page (PaginatedServiceBase reads through it).
    /// </summary>
    public interface IPagedClient<TPagedResponse>
    {
        /// <summary>
        /// Posts the list request (page, page size, filter) and returns that page; endpoint
        /// overrides the client's own list endpoint.
        /// </summary>
        Task<TPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, CancellationToken cancellationToken = default);
    }
}
