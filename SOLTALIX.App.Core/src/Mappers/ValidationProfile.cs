/*
 * Maps a validation response DTO to the validation result model in one direction only, matching by
 * name and skipping properties whose setter is not accessible.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Dto;
    using Models.Validation;
    using MvvmCross;

    [Preserve(AllMembers = true)]
    public class ValidationProfile : Profile
    {
        public ValidationProfile()
        {
            CreateMap<ValidationResponseDto, ValidationResult>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
