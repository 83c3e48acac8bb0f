/*
 * Registers two-way maps from SaldoBetalingsMiddelenOverviewDto, OpenPostenSaldoOverviewDto,
 * MaandResultaatDto and WinstVerliesComparisonDto onto their models. Each map skips destination
 * properties that have no accessible setter.
 */
using AutoMapper;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class DashboardProfile : Profile
    {
        public DashboardProfile()
        {
            // The model is named BetalingsmiddelenOverview rather than after the DTO, yet its
            // members still pair up by property name.
            CreateMap<SaldoBetalingsMiddelenOverviewDto, Models.BetalingsmiddelenOverview>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap(); ;
            CreateMap<OpenPostenSaldoOverviewDto, Models.OpenPostenOverview>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
            CreateMap<MaandResultaatDto, Models.MaandResultaat>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
            CreateMap<WinstVerliesComparisonDto, Models.WinstVerliesComparison>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
