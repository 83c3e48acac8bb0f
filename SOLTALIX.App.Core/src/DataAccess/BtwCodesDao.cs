/*
 * Keeps sales and purchase BTW codes in one collection, told apart by BtwCodeType. Each overwrite
 * replaces only the codes of one type and leaves the other type's codes in place.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Core.DataAccess
{
    public class BtwCodesDao : DaoBase<BtwCode>, IBtwCodesDao
    {
        public IList<BtwCode> GetVerkoopBtwCodes()
        {
            return GetItems(c => c.BtwCodeType == BtwCodeType.Verkoop);
        }
        
        public IList<BtwCode> GetInkoopBtwCodes()
        {
            return GetItems(c => c.BtwCodeType == BtwCodeType.Inkoop);
        }

        public bool OverwriteVerkoopBtwCodes(IList<BtwCode> verkoopBtwCodes)
        {
            return OverwriteBtwCodes(verkoopBtwCodes, BtwCodeType.Verkoop);
        }

        public bool OverwriteInkoopBtwCodes(IList<BtwCode> inkoopBtwCodes)
        {
            return OverwriteBtwCodes(inkoopBtwCodes, BtwCodeType.Inkoop);
        }

        private void ClearBtwCodes(BtwCodeType type)
        {
            LiteDatabase.GetCollection<BtwCode>()
                .DeleteMany(o => o.BtwCodeType == type);
        }

        private bool OverwriteBtwCodes(IList<BtwCode> btwCodes, BtwCodeType btwCodeType)
        {
            ClearBtwCodes(btwCodeType);

            var collection = LiteDatabase.GetCollection<BtwCode>();

            // Stamps the type onto the caller's objects, so the list passed in is changed as well
            // as stored.
            foreach (var btwCode in btwCodes)
            {
                btwCode.BtwCodeType = btwCodeType;
            }

            // Removes stored codes with Code "GEEN" of either type. It runs before the insert, so
            // a "GEEN" code in the incoming list is still stored.
            collection.DeleteMany(x => x.Code == "GEEN");

            collection.Insert(btwCodes);

            return true;
        }
    }
}
