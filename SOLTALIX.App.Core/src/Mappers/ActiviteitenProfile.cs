/*
 * Registers an AutoMapper two-way map between ActiviteitDto and the Activiteit model, skipping
 * destination properties whose setters are inaccessible.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class ActiviteitenProfile : Profile
    {
        public ActiviteitenProfile()
        {
            
            CreateMap<ActiviteitDto, Models.Activiteit>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
            
        }
    }
}
