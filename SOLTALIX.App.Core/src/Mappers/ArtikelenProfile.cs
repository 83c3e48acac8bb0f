/*
 * Maps ArtikelDto to the Artikel model and back, ignoring destination properties that have no
 * accessible setter.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class ArtikelenProfile : Profile
    {
        public ArtikelenProfile()
        {
            CreateMap<ArtikelDto, Models.Artikel>().IgnoreAllPropertiesWithAnInaccessibleSetter().ReverseMap();
        }
    }
}
