using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace EnglishVocabulary.Core.Models
{
    /// <summary>
    /// Implementation of a observable collection which supports ranges.
    /// </summary>
    public class ObservableRangeCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableRangeCollection{T}"/> class.
        /// </summary>
        public ObservableRangeCollection() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableCollection{T}"/> class that contains elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">collection: The collection from which the elements are copied.</param>
        /// <exception cref="System.ArgumentNullException">The collection parameter cannot be null.</exception>
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableCollection{T}"/> class that contains elements copied from the specified list
        /// </summary>
        /// <param name="list">list: The list from which the elements are copied.</param>
        /// <exception cref="System.ArgumentNullException">The list parameter cannot be null.</exception>
        public ObservableRangeCollection(List<T> list) : base(list)
        {
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the <see cref="ObservableCollection{T}"/>.
        /// </summary>
        public void AddRange(IEnumerable<T> range)
        {
            // The index is taken before inserting so the event reports where the new items start.
            int index = Count;
            var list = range.ToList();
            CheckReentrancy();
            // The cast relies on the base collection storing its items in a List<T>.
            var items = (List<T>)Items;
            // All items are inserted at once, so only one set of change notifications is raised
            // instead of one per item.
            items.InsertRange(index, list);

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // The Add event passes the inserted items as a list, so handlers see each of them once.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, index));
        }

        public void Reset(IEnumerable<T> range)
        {
            // Clearing Items directly skips the per-item events; the single Reset event below
            // stands for them.
            Items.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            AddRange(range);
        }

        /// <summary>
        /// Raises a Replace event covering the whole list so bound views redraw without the items
        /// changing.
        /// </summary>
        public void RaiseCollectionChanged() => OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, Items, Items, 0));
    }
}
