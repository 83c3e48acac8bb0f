using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// Stores two independent dashboard totals under separate keys, so storing one never replaces
    /// the other.
    /// </summary>
    public interface IDashboardDao
    {
        /// <summary>
        /// Add or Update the Saldo in LiteDB under the BetalingsmiddelenOverview key
        /// </summary>
        /// <param name="saldo">the BetalingsmiddelenOverview we want to store</param>
        /// <returns>the operation result</returns>
        bool StoreSaldoBetalingsMiddelen(BetalingsmiddelenOverview saldo);

        /// <summary>
        /// Add or Update the Salda in LiteDB under the OpenPostenSaldo key
        /// </summary>
        /// <param name="saldo">the OpenPostenSaldo we want to store</param>
        /// <returns>the operation result</returns>
        bool StoreOpenPostenSaldo(OpenPostenOverview saldo);

        /// <summary>
        /// Get the Saldo from the LiteDB file under the BetalingsmiddelenOverview key
        /// </summary>
        /// <returns>BetalingsmiddelenOverview from LiteDB</returns>
        BetalingsmiddelenOverview GetSaldoBetalingsMiddelen();

        /// <summary>
        /// Get the OpenPostenOverview from the LiteDB file under the OpenPostenItems key
        /// </summary>
        /// <returns>OpenPostenOverview from LiteDB</returns>
        OpenPostenOverview GetOpenPostenSaldo();
    }
}
