/*
 * Registers the AutoMapper maps that link the DTOs for relations, filters, custom fields, mailing
 * lists, addresses and IBAN checks to their app models. Most of these maps run in both directions
 * through ReverseMap. Each map skips destination properties whose setter is not accessible and
 * otherwise matches members by name.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using Converter;
    using Dto;
    using Models;
    using Models.Filters;
    using Models.Validation;
    using Models.View;
    using MvvmCross;
    using Observables.Details;

    /// <summary>
    /// Preserve keeps every member from being stripped by the linker, because AutoMapper builds its
    /// maps through reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RelatiesProfile : Profile
    {
        public RelatiesProfile()
        {
            CreateMap<RelatieFilter, RelatiesRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<RelatieDto, Relatie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<RelatieDetailsDto, Relatie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<RelatieUpdateDto, Relatie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // Conversion to Details is handed entirely to DetailsConverter, so no member rules
            // apply to this map.
            CreateMap<Relatie, Details>()
                    .ConvertUsing<DetailsConverter<Relatie>>();

            CreateMap<CustomRelatieFieldDto, RelatieCustomField>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // Each entry of CustomRelatieFields goes through the CustomRelatieFieldDto map above
            // and lands in a new list. CustomRelatieFields must not be null, because Select is
            // called on it directly.
            CreateMap<CustomRelatieFieldsResponseDto, IList<RelatieCustomField>>()
                .ConvertUsing((src, dest, context) =>
                    src.CustomRelatieFields.Select(crf => context.Mapper.Map<RelatieCustomField>(crf)).ToList());

            CreateMap<RelatieCustomFieldValue, CustomRelatieFieldValueDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<IbanValidateResultDto, IbanValidationResult>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<MailingLijstDto, MailingLijst>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // Only Naam is set explicitly, from DisplayName. Id is ignored, so it keeps the value
            // the destination already holds, or its default on a new object.
            CreateMap<IPickerItem, MailingLijst>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.Naam, opt => opt.MapFrom(src => src.DisplayName))
                .ForMember(dest => dest.Id, opt => opt.Ignore());

            CreateMap<AdresDto, Adres>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // This same-type map lets the settable properties of one Relatie be copied onto
            // another instance.
            CreateMap<Relatie, Relatie>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
