/*
 * Keeps a BetalingsmiddelenOverview and an OpenPostenOverview as one document each, in separate
 * collections. Each Store call deletes what was there and inserts the new overview, and each Get
 * returns that document, or null when none was stored.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class DashboardDao : DaoBase, IDashboardDao
    {
        public bool StoreSaldoBetalingsMiddelen(BetalingsmiddelenOverview saldo)
        {
            return Overwrite(saldo);
        }

        public bool StoreOpenPostenSaldo(OpenPostenOverview saldo)
        {
            return Overwrite(saldo);
        }

        public BetalingsmiddelenOverview GetSaldoBetalingsMiddelen()
        {
            return GetItem<BetalingsmiddelenOverview>();
        }

        public OpenPostenOverview GetOpenPostenSaldo()
        {
            return GetItem<OpenPostenOverview>();
        }
    }
}
