/*
 * Maps standard invoice details from DTO to model and back.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Dto;
    using Models;
    using Models.Enums;
    using MvvmCross;

    [Preserve(AllMembers = true)]
    public class StandaardFactuurProfile : Profile
    {
        public StandaardFactuurProfile()
        {
            CreateMap<StandaardFactuurDetailsDto, StandaardFactuur>()
                .ForMember(dest => dest.InclusiefExclusiefBtw, opt => opt
                    .MapFrom(src => src.IsInclusiefBtw ? InclusiefExclusiefBtw.InclusiefBtw : InclusiefExclusiefBtw.ExclusiefBtw))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
