/*
 * Stores Uur entries through the generic base, plus a single UrenMetadata document in its own
 * collection that each StoreMetadata call replaces.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class UrenDao : DaoBase<Uur>, IUrenDao
    {
        public bool StoreMetadata(UrenMetadata metadata)
        {
            return Overwrite(metadata);
        }

        public UrenMetadata GetMetadata()
        {
            return GetItem<UrenMetadata>();
        }
    }
}
