/*
 * Maps hour entries between DTO and model, and hour filters to their request DTO. It also turns an
 * hour entry into Details through DetailsConverter.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Converter;
    using Dto;
    using Models;
    using Models.Filters;
    using MvvmCross;
    using Observables.Details;

    [Preserve(AllMembers = true)]
    public class UurProfile : Profile
    {
        public UurProfile()
        {
            // The reversed map gets its own inaccessible-setter rule, so the Uur-to-UurDto
            // direction also skips read-only DTO properties.
            CreateMap<UurDto, Uur>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // Allows the settable properties of one Uur to be copied onto another.
            CreateMap<Uur, Uur>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<UrenFilter, UrenFilterRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Uur, Details>()
                .ConvertUsing<DetailsConverter<Uur>>();
        }
    }
}
