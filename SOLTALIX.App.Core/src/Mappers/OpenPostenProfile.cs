/*
 * Configures AutoMapper maps for OpenPost and its aanmaningen, opmerkingen and list filter. It
 * also registers a same-type OpenPost map, so the values of one instance can be mapped onto
 * another.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.OpenPosten;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class OpenPostenProfile : Profile
    {
        public OpenPostenProfile()
        {
            // The setter ignore appears again after ReverseMap, so it also applies when mapping
            // OpenPost back to OpenPostDto. IbStatus on the DTO lands in IncassobureauStatus.
            CreateMap<OpenPostDto, OpenPost>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.IncassobureauStatus, opt => opt.MapFrom(x => x.IbStatus))
                .ReverseMap()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
             
            // In this self-map, Bijlagen is taken explicitly from the source instance's Bijlagen.
            CreateMap<OpenPost, OpenPost>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Bijlagen, opt => opt.MapFrom(x => x.Bijlagen));
            
            CreateMap<OpenPostenFilter, OpenPostenListRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OpenPostAanmaningDto, OpenPostAanmaning>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OpenPostOpmerkingDto, OpenPostOpmerking>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
