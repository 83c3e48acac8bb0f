/*
 * Declares one asynchronous operation that takes a Project and a list of user ids and returns a
 * ServiceResult carrying a Project.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IProjectService
    {
        Task<ServiceResult<Project>> CreateProject(Project project, List<int> userIds);
    }
}
