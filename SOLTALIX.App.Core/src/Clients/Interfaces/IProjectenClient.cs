/*
 * Declares project creation, where the same ProjectWithUsersDto type goes in and comes back.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IProjectenClient
    {
        Task<ProjectWithUsersDto> CreateProject(ProjectWithUsersDto dto);
    }
}
