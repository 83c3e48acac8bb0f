/*
 * Saves and reads the ApiVersion record through the non-generic DaoBase helpers Overwrite and
 * GetItem.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
	public class ApiVersionDao : DaoBase, IApiVersionDao
	{
		/// <summary>
		/// Returns whatever Overwrite reports for this save.
		/// </summary>
		public bool SaveAppVersion(ApiVersion apiVersion)
			=> Overwrite(apiVersion);
		
		public ApiVersion GetAppVersion()
			=> GetItem<ApiVersion>();

		public ApiVersionDao()
		{
		}
	}
}
