/*
 * Paging input for list requests; only StartPage may be null.
 */
namespace SOLTALIX.App.Dto.Interfaces
{
    public interface IListRequestDto
    {
        int Page { get; set; }
        int PageSize { get; set; }
        int? StartPage { get; set; }
    }
}
