/*
 * Registers the AutoMapper maps between Mutatie models, the Mutatie filter and their DTOs. The
 * filter, list and details maps run both ways through ReverseMap, while the two create maps only
 * turn a model into an outgoing request DTO.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    /// <summary>
    /// Preserve with AllMembers keeps the constructor and members from being stripped by the
    /// linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MutatieProfile : Profile
    {
        public MutatieProfile()
        {
            // Three filter fields have other names on the DTO, so they are mapped explicitly. The
            // inaccessible-setter ignore sits before ReverseMap, so it only covers the
            // filter-to-DTO direction.
            CreateMap<MutatieFilter, MutatieFilterRequestDto>()
                .ForMember(dest => dest.Factuur, opt => opt.MapFrom(x => x.FactuurNummer))
                .ForMember(dest => dest.MutNummerVan, opt => opt.MapFrom(x => x.MutatieNummerVan))
                .ForMember(dest => dest.MutNummerTot, opt => opt.MapFrom(x => x.MutatieNummerTot))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Mutatie, MutatieDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Mutatie, MutatieDetailsDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Mutatie, CreateMutatieDto>()
                .ForMember(dest => dest.IsInclusiefBtw, opt => opt.MapFrom(x => x.InclusiefExclusiefBtw == Models.Enums.InclusiefExclusiefBtw.InclusiefBtw))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<MutatieRegel, CreateMutatieRegelDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
