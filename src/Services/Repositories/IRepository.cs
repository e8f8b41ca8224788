/*
 * Storage for one model type: get one item or many items by a predicate expression, get all items,
 * and save an item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace EnglishVocabulary.Core.Services.Repositories
{
    public interface IRepository<T>
        where T : class, new()
    {
        T GetItem(Expression<Func<T, bool>> condition);

        IList<T> GetAllItems();

        IList<T> GetItems(Expression<Func<T, bool>> condition);

        void Save(T item);
    }
}
