/*
 * Simple settable implementation of the list-request paging contract.
 */
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    public class ListRequestDto : IListRequestDto
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public int? StartPage { get; set; }

        public ListRequestDto()
        {
        }

        /// <summary>
        /// Starts at page 0; StartPage stays null unless it is set afterwards.
        /// </summary>
        public ListRequestDto(int pageSize)
        {
            PageSize = pageSize;
            Page = 0;
        }
    }
}
