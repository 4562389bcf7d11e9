using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Observable collection that adds, inserts and removes in ranges with one change
    /// notification per call, and carries the lock its users take around merges.
    /// </summary>
    public partial class ExtendedObservableCollection<T> : ObservableCollection<T>
    {
        public ExtendedObservableCollection()
        {
            WriteLock = new AsyncLock();
        }

        public ExtendedObservableCollection(IEnumerable<T> items)
            : base(items)
        {
            WriteLock = new AsyncLock();
        }

        /// <summary>
        /// Held by writers that read and change the collection in several steps.
        /// </summary>
        public AsyncLock WriteLock { get; private set; }

        /// <summary>
        /// Appends the items, raising one Add for all of them.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            InsertRange(Count, items);
        }

        /// <summary>
        /// Inserts the items in order at <paramref name="index"/>, raising one Add for all of
        /// them.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> items)
        {
            CheckReentrancy();

            var list = items?.ToList() ?? new List<T>();
            if (list.Count == 0)
            {
                return;
            }

            for (var i = 0; i < list.Count; i++)
            {
                Items.Insert(index + i, list[i]);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, index));
        }

        /// <summary>
        /// Removes the first occurrence of <paramref name="item"/>; returns whether it was there.
        /// </summary>
        public bool RemoveItem(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            RemoveAt(index);
            return true;
        }
    }
}
