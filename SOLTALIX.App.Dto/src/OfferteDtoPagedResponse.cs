/*
 * Gives the paged quote response a concrete, non-generic type.
 */
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class OfferteDtoPagedResponse : PagedResponseDto<OfferteDto>
    {
    }
}
