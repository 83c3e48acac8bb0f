/*
 * Maps KostenplaatsDto to the Kostenplaats model, skipping destination properties without an
 * accessible setter, and adds the reverse map.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class KostenplaatsProfile : Profile
    {
        public KostenplaatsProfile()
        {
            CreateMap<KostenplaatsDto, Kostenplaats>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
