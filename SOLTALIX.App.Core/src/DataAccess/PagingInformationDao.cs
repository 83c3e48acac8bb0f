/*
 * Stores one PagingInformation record per entity type, optionally split further by a
 * discriminator. All records sit in one collection keyed by a string built from the type name. The
 * int and string overloads only box the discriminator and pass it on, so the get, save and reset
 * paths compute the same key for the same arguments.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class PagingInformationDao : DaoBase, IPagingInformationDao
    {
        public PagingInformation GetPagingInformation<T>()
        {
            return GetPagingInformationFromDao<T>(null);
        }

        public PagingInformation GetPagingInformation<T>(int typeDiscriminator)
        {
            return GetPagingInformationFromDao<T>(typeDiscriminator);
        }

        public PagingInformation GetPagingInformation<T>(string typeDiscriminator)
        {
            return GetPagingInformationFromDao<T>(typeDiscriminator);
        }

        public void SavePagingInformation<T>(PagingInformation pagingInformation)
        {
            SavePagingInformationImpl<T>(pagingInformation, null);
        }

        public void SavePagingInformation<T>(PagingInformation pagingInformation, int typeDiscriminator)
        {
            SavePagingInformationImpl<T>(pagingInformation, typeDiscriminator);
        }

        public void SavePagingInformation<T>(PagingInformation pagingInformation, string typeDiscriminator)
        {
            SavePagingInformationImpl<T>(pagingInformation, typeDiscriminator);
        }

        public void ResetPagingInformation<T>()
        {
            ResetPagingInformationImpl<T>(null);
        }

        public void ResetPagingInformation<T>(int typeDiscriminator)
        {
            ResetPagingInformationImpl<T>(typeDiscriminator);
        }

        public void ResetPagingInformation<T>(string typeDiscriminator)
        {
            ResetPagingInformationImpl<T>(typeDiscriminator);
        }

        private void ResetPagingInformationImpl<T>(object typeDiscriminator)
        {
            LiteDatabase.GetCollection<PagingInformation>()
                .Delete(GetEntityKey<T>(typeDiscriminator));
        }

        private void SavePagingInformationImpl<T>(PagingInformation pagingInformation, object typeDiscriminator)
        {
            // Entity is taken from the record already stored under this key when there is one, and
            // otherwise set to the key itself, before the upsert.
            var previousEntity = GetPagingInformationFromDao<T>(typeDiscriminator);

            pagingInformation.Entity = previousEntity?.Entity ?? GetEntityKey<T>(typeDiscriminator);

            LiteDatabase.GetCollection<PagingInformation>()
                .Upsert(pagingInformation);
        }

        private PagingInformation GetPagingInformationFromDao<T>(object typeDiscriminator)
        {
            var key = GetEntityKey<T>(typeDiscriminator);
            
            return LiteDatabase.GetCollection<PagingInformation>().FindById(key);
        }

        /// <summary>
        /// For T named Factuur the key is "Factuur" without a discriminator and "Factuur-3" with 3.
        /// The int 3 and the string "3" give the same key. Only the short type name is used, so
        /// types with the same name in different namespaces share records.
        /// </summary>
        private static string GetEntityKey<T>(object typeDiscriminator)
        {
            var key = typeof(T).Name;

            if (typeDiscriminator != null)
                key = $"{key}-{typeDiscriminator}";

            return key;
        }
    }
}
