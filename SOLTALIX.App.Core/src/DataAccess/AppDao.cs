/*
 * Clears locally stored LiteDB data. ClearAllData drops every collection, while ClearCachedData
 * keeps the User, ApiVersion and UserTabSettings collections and any collection with "Filter" in
 * its name. Both methods rebuild the database after dropping.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using LiteDB;
using System.Linq;

namespace SOLTALIX.App.Core.DataAccess
{
	public class AppDao : DaoBase, IAppDao
	{
		public void ClearCachedData()
		{
			string[] collectionsToPreserve = { "User", "ApiVersion", "UserTabSettings" };
			// Filter collections are kept by substring match, so any collection whose name
			// contains "Filter" survives, not only one with that exact name.
			var collectionNames = LiteDatabase.GetCollectionNames().Where(x => !collectionsToPreserve.Contains(x) && !x.Contains("Filter")).ToList();
			foreach (var collection in collectionNames.ToList())
			{
				LiteDatabase.DropCollection(collection);
			}

			// Rebuild runs after all drops so the space freed by the dropped collections is
			// compacted out of the database.
			LiteDatabase.Rebuild();
		}
		
		public void ClearAllData()
		{
			var collectionNames = LiteDatabase.GetCollectionNames();
			foreach (var collection in collectionNames)
			{
				LiteDatabase.DropCollection(collection);
			}

			LiteDatabase.Rebuild();
		}
	}
}
