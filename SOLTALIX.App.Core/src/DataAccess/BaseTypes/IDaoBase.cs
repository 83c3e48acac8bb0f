using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SOLTALIX.App.Core.DataAccess.BaseTypes
{
    /// <summary>
    /// A storage contract for one model type, covering single-item and list collections.
    /// </summary>
    public interface IDaoBase<TModel>
    {
        /// <summary>
        /// Remove the whole collection and add the single item again
        /// </summary>
        /// <param name="item">the item to add</param>
        /// <returns>is the operation successfull</returns>
        bool Overwrite(TModel item);

        /// <summary>
        /// Remove the whole collection and add the list again
        /// </summary>
        /// <param name="items">the list to add</param>
        /// <returns>is the operation successfull</returns>
        bool Overwrite(IList<TModel> items);

        /// <summary>
        /// Removes all models from storage with Remove All
        /// </summary>
        /// <returns>the operation result</returns>
        bool RemoveAllFromStorage();

        /// <summary>
        /// Sets all modified data to updates in the storage
        /// </summary>
        /// <param name="items">the list of items to add</param>
        /// <returns>the operation result</returns>
        bool AddRange(IList<TModel> items);

        /// <summary>
        /// Upsert into local storage
        /// </summary>
        /// <param name="item">the item to add or update</param>
        /// <returns>the operation result</returns>
        bool AddOrUpdate(TModel item);

        /// <summary>
        /// Get all models from local storage
        /// </summary>
        /// <returns>the models</returns>
        IList<TModel> GetItems();

        /// <summary>
        /// Get all models from local storage fitting the predicate
        /// </summary>
        /// <returns>the models</returns>
        IList<TModel> GetItems(Expression<Func<TModel, bool>> predicate);

        /// <summary>
        /// Gets the single item stored in this SingleDao
        /// </summary>
        /// <returns>the item</returns>
        TModel GetItem();

        /// <summary>
        /// Gets the single item of type TModel from DB that fits the predicate
        /// </summary>
        /// <returns>the item</returns>
        TModel GetItem(Expression<Func<TModel, bool>> predicate);

        /// <summary>
        /// Get's the single item stored in this Dao by it's ID
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns>the item</returns>
        TModel GetItemById(long id);

        /// <summary>
        /// Get's the single item stored in this Dao by it's ID
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns>the item</returns>
        TModel GetItemById(string id);

        /// <summary>
        /// Delete the item from the db with the given id
        /// </summary>
        /// <param name="id">the id to delete by</param>
        void DeleteItemById(long id);

        /// <summary>
        /// Delete the item from the db with the given id
        /// </summary>
        /// <param name="id">the id to delete by</param>
        void DeleteItemById(string id);
    }
}
