/*
 * Provides the LiteDB access that every data access object shares. The non-generic base resolves
 * the shared database instance from the MvvmCross container and offers per-call generic helpers
 * for single-document collections. The generic base binds one model type and adds list, query, id
 * lookup and delete operations on top of those helpers. Every operation goes through
 * GetCollection, so a subclass that overrides it moves all reads and writes for that type to
 * another collection.
 */
using LiteDB;
using MvvmCross;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SOLTALIX.App.Core.DataAccess.BaseTypes
{
    public abstract class DaoBase
    {
        protected ILiteDbInstance LiteDbInstance { get; }
        /// <summary>
        /// Read through the instance on each access, so a database reopened by ILiteDbInstance is
        /// picked up by the next call of every existing DAO.
        /// </summary>
        protected LiteDatabase LiteDatabase => LiteDbInstance.LiteDatabase;

        protected DaoBase()
        {
            // ILiteDbInstance must be registered in the container before any DAO is constructed.
            LiteDbInstance = Mvx.IoCProvider.Resolve<ILiteDbInstance>();
        }

        /// <summary>
        /// Treats the collection as holding a single document: all existing documents are removed
        /// before the item is inserted. The two steps are separate calls, so if Insert throws, the
        /// collection is left empty.
        /// </summary>
        protected virtual bool Overwrite<TModel>(TModel item)
        {
            var collection = GetCollection<TModel>();

            collection.DeleteAll();
            collection.Insert(item);

            return true;
        }

        /// <summary>
        /// Upsert returns true when the document was inserted and false when an existing one with
        /// the same id was updated, so false here does not mean failure.
        /// </summary>
        protected virtual bool AddOrUpdate<TModel>(TModel item) => GetCollection<TModel>().Upsert(item);

        protected virtual TModel GetItem<TModel>()
        {
            // Returns the first document found, or default (null for classes) when the collection
            // is empty.
            return GetCollection<TModel>()
                .FindAll()
                .FirstOrDefault();
        }

        /// <summary>
        /// With no name given, LiteDB names the collection after the model type, so User documents
        /// go to a collection named User.
        /// </summary>
        protected virtual ILiteCollection<TModel> GetCollection<TModel>()
        {
            return LiteDatabase.GetCollection<TModel>();
        }
    }

    public abstract class DaoBase<TModel> : DaoBase, IDaoBase<TModel>
    {
        public virtual bool Overwrite(TModel item)
        {
            return Overwrite<TModel>(item);
        }

        /// <summary>
        /// Same replace-all as the single-item version; an empty list leaves the collection empty.
        /// </summary>
        public virtual bool Overwrite(IList<TModel> items)
        {
            var collection = GetCollection<TModel>();

            collection.DeleteAll();
            collection.Insert(items);

            return true;
        }

        public virtual bool RemoveAllFromStorage()
        {
            GetCollection<TModel>().DeleteAll();
            return true;
        }

        /// <summary>
        /// Upserts each item by id, updating existing ones and adding new ones; the result is true
        /// regardless of how many were inserted.
        /// </summary>
        public virtual bool AddRange(IList<TModel> items)
        {
            GetCollection<TModel>().Upsert(items);
            return true;
        }

        public virtual bool AddOrUpdate(TModel item)
        {
            return AddOrUpdate<TModel>(item);
        }

        public virtual IList<TModel> GetItems()
        {
            return GetCollection<TModel>().FindAll().ToList();
        }

        public virtual IList<TModel> GetItems(Expression<System.Func<TModel, bool>> predicate)
        {
            return GetCollection<TModel>().Find(predicate).ToList();
        }

        public virtual TModel GetItem()
        {
            return base.GetItem<TModel>();
        }

        public virtual TModel GetItem(Expression<System.Func<TModel, bool>> predicate)
        {
            // Returns the first match, or default when nothing matches.
            return GetCollection<TModel>()
                .FindOne(predicate);
        }

        public virtual TModel GetItemById(string id)
        {
            return GetCollection<TModel>()
                .FindById(id);
        }

        public virtual TModel GetItemById(long id)
        {
            return GetCollection<TModel>()
                .FindById(id);
        }

        public virtual void DeleteItemById(long id)
        {
            GetCollection<TModel>().Delete(id);
        }

        public virtual void DeleteItemById(string id)
        {
            GetCollection<TModel>().Delete(id);
        }
    }
}
