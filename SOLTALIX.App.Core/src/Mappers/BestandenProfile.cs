/*
 * Maps file and directory DTOs onto their models, turning a file's ScanStatus enum into its stored
 * value, and adds model-to-model maps so a directory tree can be copied. The directory maps send
 * the Directories and Files collections through the Directory and File maps one element at a time.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class BestandenProfile : Profile
    {
        public BestandenProfile()
        {
            CreateMap<FileDto, Models.File>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.ScanStatusValue, opt =>
                {
                    // The enum is stored as its int value, so the model holds a plain number
                    // instead of the DTO's enum type; AutoMapper converts it both ways.
                    opt.MapFrom(src => src.ScanStatus);
                })
                .ReverseMap();

            CreateMap<DirectoryDto, Models.Directory>()
                .ForMember(dest => dest.Directories, opt =>
                {
                    opt.MapFrom(x => x.Directories);
                })
                .ForMember(dest => dest.Files, opt =>
                {
                    opt.MapFrom(x => x.Files);
                }).IgnoreAllPropertiesWithAnInaccessibleSetter();

            // In the model-to-model map, child directories reuse this same map, so nested levels
            // are mapped recursively down the whole tree.
            CreateMap<Models.Directory, Models.Directory>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Directories, opt =>
                {
                    opt.MapFrom(x => x.Directories);
                })
                .ForMember(dest => dest.Files, opt =>
                    {
                        opt.MapFrom(x => x.Files);
                    });

            // This map handles each file inside a copied directory.
            CreateMap<Models.File, Models.File>().IgnoreAllPropertiesWithAnInaccessibleSetter();

        }
    }
}
