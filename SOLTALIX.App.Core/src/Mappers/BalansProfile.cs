/*
 * Maps BalansRegelDto and BalansOverzichtDto to their models both ways, and BalansGroupDto one
 * way, lifting the totals from its nested GroupTotals onto the BalansGroup.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Mappers
{
    public class BalansProfile : Profile
    {
        public BalansProfile()
        {
            CreateMap<BalansRegelDto, BalansOverzichtRegel>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
            CreateMap<BalansOverzichtDto, BalansOverzicht>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
            // Flattens GroupTotals into the group; when GroupTotals is null, TotalActiva and
            // TotalPassiva are both set to null.
            CreateMap<BalansGroupDto, BalansGroup>()
                .ForMember(dest => dest.TotalActiva, opt => opt.MapFrom(x => x.GroupTotals == null ? null : x.GroupTotals.TotalActiva))
                .ForMember(dest => dest.TotalPassiva, opt => opt.MapFrom(x => x.GroupTotals == null ? null : x.GroupTotals.TotalPassiva))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
