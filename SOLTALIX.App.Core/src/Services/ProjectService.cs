/*
 * Creates a project with a list of user ids through the remote projecten client. It maps the
 * Project model to its DTO for the request and maps the returned DTO back. Error text is set once
 * in the constructor and applies to every call on the instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;

namespace SOLTALIX.App.Core.Services
{
    public class ProjectService : ServiceBase, IProjectService
    {
        private readonly IProjectenClient _client;
        private readonly IMapper _mapper;

        public ProjectService(IProjectenClient client, IMapper mapper)
        {
            _client = client;
            _mapper = mapper;
            SetupFormattedErrors("de projecten", true);
        }

        public async Task<ServiceResult<Project>> CreateProject(Project project, List<int> userIds)
        {
            try
            {
                var dto = _mapper.Map<ProjectDto>(project);
                var response = await _client.CreateProject(new ProjectWithUsersDto
                {
                    Project = dto,
                    UserIds = userIds
                });
                
                if (response.Success)
                {
                    // The result is mapped from the project the server returned, not from the one
                    // passed in.
                    return ServiceResult.SuccessResult(_mapper.Map<Project>(response.Project));
                }
                
                // Invalid-parameter errors are thrown as EbValidationException carrying the
                // property name and extended message, and the catch below does not handle them. A
                // null Error makes the comparison false and falls through to DefaultErrorResult.
                if (response.Error?.ParsedErrorType == ErrorType.InvalidParameters)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }
                
                return DefaultErrorResult<ServiceResult<Project>>(response);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Project>>(e,
                "Creating project failed");
            }
        }
    }
}
