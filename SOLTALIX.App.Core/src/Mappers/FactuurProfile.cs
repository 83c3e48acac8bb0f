/*
 * Registers the AutoMapper maps for invoices: API DTOs into the Factuur model and back, the model
 * into create and update request DTOs, and the maps for lines, totals, incasso, boekhoud,
 * settings, filter and email data. Most maps skip destination properties without an accessible
 * setter. The model stores the Btw and korting choices as enums while the DTOs hold booleans, so
 * each direction converts them explicitly. Details objects are built by a custom converter rather
 * than by member rules.
 */
using AutoMapper;
using SOLTALIX.App.Core.Mappers.Converter;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    /// <summary>
    /// Keeps every member of the profile from being stripped by the platform linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FactuurProfile : Profile
    {
        public FactuurProfile()
        {
            // The print and mail flags have different names in the DTO and the model, so they are
            // mapped explicitly; other members match by name. The ignore rule comes before
            // ReverseMap, so it applies only to the DTO-to-model direction.
            CreateMap<FactuurDto, Factuur>()
                .ForMember(dest => dest.Printen, opt => opt.MapFrom(src => src.PrintFactuur))
                .ForMember(dest => dest.Emailen, opt => opt.MapFrom(src => src.MailFactuur))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // IsInclusiefBtw is true only for InclusiefBtw; any other enum value gives false. The
            // update map below uses the same member rules.
            CreateMap<Factuur, CreateFactuurDto>()
                .ForMember(dest => dest.BetalingsTermijnInDagen, opt => opt.MapFrom(src => src.BetalingsTermijn))
                .ForMember(dest => dest.IsInclusiefBtw, opt => opt.MapFrom(src => src.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw))
                .ForMember(dest => dest.PrintFactuur, opt => opt.MapFrom(src => src.Printen))
                .ForMember(dest => dest.MailFactuur, opt => opt.MapFrom(src => src.Emailen))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<Factuur, UpdateFactuurDto>()
                .ForMember(dest => dest.BetalingsTermijnInDagen, opt => opt.MapFrom(src => src.BetalingsTermijn))
                .ForMember(dest => dest.IsInclusiefBtw, opt => opt.MapFrom(src => src.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw))
                .ForMember(dest => dest.PrintFactuur, opt => opt.MapFrom(src => src.Printen))
                .ForMember(dest => dest.MailFactuur, opt => opt.MapFrom(src => src.Emailen))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // Turns the Btw flag back into the enum: true gives InclusiefBtw and false gives
            // ExclusiefBtw. A Factuur sent through the create map and read back this way therefore
            // keeps its setting. TotalsRows is filled through the ITotalsRow map below.
            CreateMap<FactuurDetailsDto, Factuur>()
                .ForMember(dest => dest.BetalingsTermijn, opt => opt.MapFrom(src => src.BetalingsTermijnInDagen))
                .ForMember(dest => dest.InclusiefExclusiefBtw, opt => opt.MapFrom(src => src.IsInclusiefBtw ? InclusiefExclusiefBtw.InclusiefBtw : InclusiefExclusiefBtw.ExclusiefBtw))
                .ForMember(dest => dest.Printen, opt => opt.MapFrom(src => src.PrintFactuur))
                .ForMember(dest => dest.Emailen, opt => opt.MapFrom(src => src.MailFactuur))
                .ForMember(dest => dest.TotalsRows, opt => opt.MapFrom(src => src.TotalsPerBtwCode))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<TotalsPerBtwCodeDto, FactuurTotalsPerBtwCode>()
                .ForMember(dest => dest.BtwCodeDisplayName, opt => opt.MapFrom(src => src.BtwCodeOmschrijving));

            // Lets a destination typed as ITotalsRow be filled: AutoMapper builds a
            // FactuurTotalsPerBtwCode with the map above and returns it as the interface.
            CreateMap<TotalsPerBtwCodeDto, ITotalsRow>().As<FactuurTotalsPerBtwCode>();

            // The converter builds the whole Details object, so no member rules apply to these two
            // maps.
            CreateMap<Factuur, Details>().ConvertUsing<DetailsConverter<Factuur>>();
            CreateMap<FactuurIncassoGegevens, Details>().ConvertUsing<DetailsConverter<FactuurIncassoGegevens>>();

            // KortingIsPerc is true only for Percentage. The ForMember after ReverseMap belongs to
            // the DTO-to-regel direction and turns true back into Percentage and false into
            // Bedrag.
            CreateMap<ProductDienstRegel, FactuurRegelDto>()
                .ForMember(dest => dest.PrijsPerEenheidExclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidExcl))
                .ForMember(dest => dest.PrijsPerEenheidInclusief, opt => opt.MapFrom(src => src.PrijsPerEenheidIncl))
                .ForMember(dest => dest.KortingIsPerc, opt => opt.MapFrom(src => src.KortingSoort == KortingSoort.Percentage))
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap()
                .ForMember(dest => dest.KortingSoort, opt => opt.MapFrom(src => src.KortingIsPerc ? KortingSoort.Percentage : KortingSoort.Bedrag));

            CreateMap<FactuurIncassoGegevens, IncassoGegevensDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<FactuurBoekhoudGegevens, BoekhoudGegevensDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<FactuurSettings, FactuurSettingsDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<Models.Filters.FactuurFilter, FactuurFilterRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            // One-way only, from the model to the request DTO.
            CreateMap<EmailFactuur, FactuurEmailRequestDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
