/*
 * Configures two-way AutoMapper maps for Offerte, its lines, voortgang entries, afspraken and
 * filter, plus one-way maps for create requests and e-mail. Each ignore for members without a
 * public setter is declared before ReverseMap, so it only governs the first direction. Where names
 * differ, or the Btw setting changes form between a boolean on DTOs and an enum on the model,
 * explicit member maps carry the value across. Details is built by a custom converter instead of
 * by matching members.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Mappers.Converter;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class OfferteProfile : Profile
    {
        public OfferteProfile()
        {
            CreateMap<OfferteDto, Offerte>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OfferteDetailsDto, Offerte>()
                .ForMember(dest => dest.TotalsRows, opt => opt.MapFrom(src => src.TotalsPerBtwCode))
                .ForMember(dest => dest.InclusiefExclusiefBtw, opt => opt.MapFrom(src => src.InclusiefBtw ? InclusiefExclusiefBtw.InclusiefBtw : InclusiefExclusiefBtw.ExclusiefBtw))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // The model uses the shortened names PrijsPerEenheidExcl and PrijsPerEenheidIncl, so
            // both prices need explicit member maps. The create/update line map below repeats the
            // same pair.
            CreateMap<ProductDienstRegel, OfferteRegelDto>()
                .ForMember(dest => dest.PrijsPerEenheidExclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidExcl))
                .ForMember(dest => dest.PrijsPerEenheidInclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidIncl))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<ProductDienstRegel, CreateUpdateOfferteRegelDto>()
                .ForMember(dest => dest.PrijsPerEenheidExclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidExcl))
                .ForMember(dest => dest.PrijsPerEenheidInclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidIncl))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OffertesFilter, OffertesFilterRequestDto>()
                .ForMember(dest => dest.GebruikerId, opt => opt.MapFrom(x => x.BehandelGebruikerId))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OfferteVoortgangDto, OfferteVoortgang>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<OfferteVoortgangDetailsDto, OfferteVoortgang>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<CreateUpdateOfferteVoortgangDto, OfferteVoortgang>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Offerte, CreateOfferteDto>()
                .ForMember(dest => dest.InclusiefBtw, opt => opt.MapFrom(src => src.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Offerte, UpdateOfferteDto>()
                .ForMember(dest => dest.InclusiefBtw, opt => opt.MapFrom(src => src.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // ConvertUsing hands the whole conversion to DetailsConverter<Offerte>, so none of the
            // members of Details are matched by name here.
            CreateMap<Offerte, Details>()
                .ConvertUsing<DetailsConverter<Offerte>>();

            // No ReverseMap follows, so only the model-to-request direction exists for e-mail.
            CreateMap<EmailOfferte, OfferteEmailRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<OfferteAfspraakDto, OfferteAfspraak>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<CreateUpdateOfferteAfspraakDto, OfferteAfspraak>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
