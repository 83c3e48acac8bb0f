/*
 * Registers one two-way AutoMapper map between ProjectDto and Project. Members are matched by
 * name, and Project members without a public setter are skipped.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class ProjectProfile : Profile
    {
        public ProjectProfile()
        {
            CreateMap<ProjectDto, Project>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
