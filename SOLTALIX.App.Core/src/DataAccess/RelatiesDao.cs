/*
 * Keeps Relatie documents in a collection named Relatie, separate from LedenDao's Leden
 * collection. New documents get ObjectId ids, and every base operation goes through this override.
 */
using LiteDB;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class RelatiesDao : DaoBase<Relatie>, IRelatiesDao
    {
        protected override ILiteCollection<TModel> GetCollection<TModel>()
        {
            return LiteDatabase.GetCollection<TModel>("Relatie", BsonAutoId.ObjectId);
        }
    }
}
