/*
 * Converts between paged API responses and list request DTOs. A response's paging state is
 * captured as PagingInformation, and from that requests are built either for the next page or for
 * reloading up to the current page. When PagingInformation is null, every builder falls back to
 * page 1 with a page size of 71.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Extensions
{
	public static class PagingInformationExtensions
	{
		public static PagingInformation PagingInformation(this IPagedResponse pagedResponse)
		{
			return new PagingInformation
			{
				CurrentPage = pagedResponse.CurrentPage,
				PageSize = pagedResponse.PageSize,
				HasMoreRows = pagedResponse.HasMoreRows
			};
		}

		/// <summary>
		/// Example: CurrentPage 3 and PageSize 20 give Page 4 and PageSize 20, while a null
		/// argument gives Page 1 and PageSize 71.
		/// </summary>
		public static IListRequestDto NextPageListRequest(this PagingInformation pagingInformation)
		{
			return new ListRequestDto
			{
				Page = (pagingInformation != null ? (pagingInformation.CurrentPage + 1) : 1),
				PageSize = pagingInformation?.PageSize ?? 71
			};
		}

		/// <summary>
		/// Same values as the overload above, but written into the supplied request so its other
		/// settings are kept; a null request is replaced by a new ListRequestDto.
		/// </summary>
		public static IListRequestDto NextPageListRequest(this PagingInformation pagingInformation, IListRequestDto listRequest)
		{
			if (listRequest == null) listRequest = new ListRequestDto();

			listRequest.Page = pagingInformation != null ? pagingInformation.CurrentPage + 1 : 1;
			listRequest.PageSize = pagingInformation?.PageSize ?? 71;

			return listRequest;
		}

		/// <summary>
		/// Pairs Page = CurrentPage with StartPage = 1, e.g. CurrentPage 3 gives Page 3 and
		/// StartPage 1; with no paging information both are 1.
		/// </summary>
		public static IListRequestDto ReloadCurrentPagesListRequest(this PagingInformation pagingInformation)
		{
			return new ListRequestDto
			{
				Page = pagingInformation?.CurrentPage ?? 1,
				PageSize = pagingInformation?.PageSize ?? 71,
				StartPage = 1
			};
		}

		/// <summary>
		/// Writes the same three values into the supplied request, creating a new ListRequestDto
		/// when it is null.
		/// </summary>
		public static IListRequestDto ReloadCurrentPagesListRequest(this PagingInformation pagingInformation,
			IListRequestDto listRequest)
		{
			if (listRequest == null) listRequest = new ListRequestDto();

			listRequest.Page = pagingInformation?.CurrentPage ?? 1;
			listRequest.PageSize = pagingInformation?.PageSize ?? 71;
			listRequest.StartPage = 1;

			return listRequest;
		}
	}
}
