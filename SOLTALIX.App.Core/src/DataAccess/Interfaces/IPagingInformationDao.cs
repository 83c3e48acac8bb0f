/*
 * Stores paging state per model type T, optionally narrowed by an int or string discriminator, so
 * several lists of the same type can page apart from each other. Get, save and reset each come in
 * the same three overloads: no discriminator, an int one or a string one.
 */
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IPagingInformationDao
    {
        #region Getters

        PagingInformation GetPagingInformation<T>();
        PagingInformation GetPagingInformation<T>(int typeDiscriminator);
        PagingInformation GetPagingInformation<T>(string typeDiscriminator);

        #endregion

        #region Savers

        void SavePagingInformation<T>(PagingInformation pagingInformation);
        void SavePagingInformation<T>(PagingInformation pagingInformation, int typeDiscriminator);
        void SavePagingInformation<T>(PagingInformation pagingInformation, string typeDiscriminator);

        #endregion

        #region Reset

        void ResetPagingInformation<T>();

        void ResetPagingInformation<T>(int typeDiscriminator);

        void ResetPagingInformation<T>(string typeDiscriminator);

        #endregion
    }
}
