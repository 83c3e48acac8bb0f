/*
 * CRUD client for uren. Paging comes from PagedClientBase, and the class adds get, create, update
 * and delete for a single UurDto, plus a GET of NextData.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class UrenClient : PagedClientBase<UrenPagedResponseDto, UurDto>, IUrenClient
    {
        protected override string PaginationEndpoint => Endpoints.Uren.Paginated;

        public UrenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<UurDto> GetItem(int id)
        {
            return Get<UurDto>($"{Endpoints.Uren.Rest}/{id}");
        }

        public Task<UurDto> CreateItem(UurDto item)
        {
            // Create posts to Rest with addCulture false and returns the server's UurDto.
            return Post<UurDto, UurDto>(item, Endpoints.Uren.Rest, addCulture: false);
        }

        public Task<UurDto> UpdateItem(UurDto item)
        {
            // Update sends the whole item to Rest rather than Rest/{id}, so the id has to be
            // inside the DTO.
            return Put<UurDto, UurDto>(item, Endpoints.Uren.Rest);
        }

        public Task<UurDto> Delete(int id)
        {
            return Delete<UurDto>($"{Endpoints.Uren.Rest}/{id}");
        }

        public Task<NextUurDataDto> GetNextUurData()
        {
            return Get<NextUurDataDto>(Endpoints.Uren.NextData);
        }
    }
}
