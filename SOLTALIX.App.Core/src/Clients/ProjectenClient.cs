/*
 * Creates a project with its users by posting to the projecten REST endpoint through ClientBase.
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
    public class ProjectenClient : ClientBase, IProjectenClient
    {
        public ProjectenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<ProjectWithUsersDto> CreateProject(ProjectWithUsersDto dto)
        {
            // excludeStatisticsPollRequest is set to false explicitly; the response has the same
            // DTO type as the request.
            return Post<ProjectWithUsersDto, ProjectWithUsersDto>(dto, Endpoints.Projecten.Rest, excludeStatisticsPollRequest: false);
        }
    }
}
