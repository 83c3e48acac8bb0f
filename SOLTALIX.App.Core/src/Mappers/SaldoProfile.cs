/*
 * Maps ledger balance details between their DTO and model in both directions. It also maps the
 * model onto itself, so the settable properties of one instance can be copied onto another.
 */
namespace SOLTALIX.App.Core.Mappers
{
    using AutoMapper;
    using Dto;
    using Models;
    using MvvmCross;

    [Preserve(AllMembers = true)]
    public class SaldoProfile : Profile
    {
        public SaldoProfile()
        {
            CreateMap<SaldoDetailsDto, GrootboekSaldoDetails>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();

            CreateMap<GrootboekSaldoDetails, GrootboekSaldoDetails>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
