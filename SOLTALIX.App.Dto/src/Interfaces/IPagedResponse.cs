/*
 * Contract for paged list results: the non-generic interface carries status and paging fields, and
 * the generic one adds the typed items.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Dto.Interfaces
{
    public interface IPagedResponse
    {
        bool Success { get; set; }

        EbErrorJsonModel Error { get; set; }

        int CurrentPage { get; set; }

        int PageSize { get; set; }

        bool HasMoreRows { get; set; }
    }

    public interface IPagedResponse<TDto> : IPagedResponse
    {
        IList<TDto> Items { get; set; }
    }
}
