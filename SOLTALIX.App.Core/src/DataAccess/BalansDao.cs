/*
 * Provides the data-access object for BalansOverzicht records, with all behaviour inherited from
 * DaoBase<BalansOverzicht>.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
	public class BalansDao : DaoBase<BalansOverzicht>, IBalansDao
	{
		public BalansDao()
		{

		}
	}
}
