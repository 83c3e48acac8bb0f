/*
 * Keeps Relatie documents in a collection named Leden, apart from the Relatie collection that
 * RelatiesDao uses; every base operation goes through this override.
 */
using LiteDB;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class LedenDao : DaoBase<Relatie>, ILedenDao
    {
        protected override ILiteCollection<TModel> GetCollection<TModel>()
        {
            return LiteDatabase.GetCollection<TModel>("Leden", BsonAutoId.ObjectId);
        }
    }
}
