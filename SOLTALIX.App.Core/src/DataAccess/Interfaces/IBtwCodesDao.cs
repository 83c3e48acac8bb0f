using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.Models;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// Sales and purchase codes share one BtwCode collection but are read and replaced as separate
    /// sets.
    /// </summary>
    public interface IBtwCodesDao : IDaoBase<BtwCode>
    {
        /// <summary>
        /// Get all VerkoopTariefCodes
        /// </summary>
        /// <returns>list of all datapoints under VerkoopTariefCodes</returns>
        IList<BtwCode> GetVerkoopBtwCodes();

        /// <summary>
        /// Get all InkoopTariefCodes
        /// </summary>
        /// <returns>list of all datapoints under InkoopTariefCodes</returns>
        IList<BtwCode> GetInkoopBtwCodes();

        /// <summary>
        /// Overwrite the VerkoopTariefCodes with the given datapoints
        /// </summary>
        /// <param name="verkoopBtwCodes">the new VerkoopTariefCodes</param>
        /// <returns>whether the operation is successful</returns>
        bool OverwriteVerkoopBtwCodes(IList<BtwCode> verkoopBtwCodes);

        /// <summary>
        /// Overwrite the InkoopTariefCodes with the given datapoints
        /// </summary>
        /// <param name="inkoopBtwCodes">the new InkoopTariefCodes</param>
        /// <returns>whether the operation is successful</returns>
        bool OverwriteInkoopBtwCodes(IList<BtwCode> inkoopBtwCodes);
    }
}
