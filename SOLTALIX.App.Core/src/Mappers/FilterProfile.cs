/*
 * Maps filter periods between DTO and model and adds same-type maps, so that a period or filter
 * can be copied onto another instance.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Dto;
using MvvmCross;
using System;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class FilterProfile : Profile
    {
        public FilterProfile()
        {
            // The rules after ReverseMap apply to the model-to-DTO direction. A missing start
            // becomes today minus 50 years and a missing end today plus 50 years, so the DTO
            // always holds a bounded range.
            CreateMap<PeriodDto, Models.Filters.Period>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ForMember(dest => dest.StartDate, opt => opt.MapFrom(src => src.StartDate ?? DateTime.Today.AddYears(-50)))
                .ForMember(dest => dest.EndDate, opt => opt.MapFrom(src => src.EndDate ?? DateTime.Today.AddYears(50)));
            CreateMap<Period, Period>().IgnoreAllPropertiesWithAnInaccessibleSetter();
            CreateMap<Observables.Filter, Observables.Filter>().IgnoreAllPropertiesWithAnInaccessibleSetter();

        }
    }
}
