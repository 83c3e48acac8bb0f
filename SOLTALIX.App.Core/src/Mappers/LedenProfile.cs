/*
 * Maps LedenFilter to LedenRequestDto, skipping destination properties without an accessible
 * setter, and adds a reverse map that matches members by name.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Dto;
using MvvmCross;
using Newtonsoft.Json;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class LedenProfile : Profile
    {
        public LedenProfile()
        {
            CreateMap<LedenFilter, LedenRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
