/*
 * Gives the paged invoice response a concrete, non-generic type.
 */
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class FactuurDtoPagedResponse : PagedResponseDto<FactuurDto>
    {
    }
}
