/*
 * Keeps Crediteuren and Debiteuren open items in one collection, told apart by their stored
 * integer type value. It also keeps one metadata document per type, which is looked up and deleted
 * by that type value plus one.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.OpenPosten;

namespace SOLTALIX.App.Core.DataAccess
{
    public class OpenPostenDao : DaoBase<OpenPost>, IOpenPostenDao
    {
        public IList<OpenPost> GetCrediteuren()
        {
            return GetItems(i => i.OpenPostTypeValue == (int) OpenPostType.Crediteuren);
        }

        public IList<OpenPost> GetDebiteuren()
        {
            return GetItems(i => i.OpenPostTypeValue == (int) OpenPostType.Debiteuren);
        }

        public void ClearOpenPostenForType(OpenPostType type)
        {
            // The item filter and the metadata id both derive from the enum's integer value. A
            // type with value 0 clears items stored with 0 and deletes metadata id 1.
            var typeValue = (int) type;

            // Remove OpenPosten
            LiteDatabase.GetCollection<OpenPost>()
                .DeleteMany(o => o.OpenPostTypeValue == typeValue);

            LiteDatabase.GetCollection<OpenPostenMetadata>()
                .Delete(typeValue + 1);
        }

        public bool StoreMetadata(OpenPostType type, OpenPostenMetadata metadata)
        {
            metadata.OpenPostType = type;
            // Goes to the generic base upsert, so the metadata lands in its own OpenPostenMetadata
            // collection, not in the OpenPost one.
            return AddOrUpdate(metadata);
        }

        public OpenPostenMetadata GetMetadata(OpenPostType type)
        {
            return GetCollection<OpenPostenMetadata>().FindById((int) type + 1);
        }
    }
}
