/*
 * Storage for Uur records with the shared DAO operations, plus one UrenMetadata value that is
 * stored and read back without a key.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IUrenDao : IDaoBase<Uur>
    {
        bool StoreMetadata(UrenMetadata metadata);
        UrenMetadata GetMetadata();
    }
}
