using System;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Base of data sources: keeps the last fetched data, tells listeners about changes, and
    /// cancels its work when finished.
    /// </summary>
    public abstract partial class PhxObjectDataSource<T> : IPhxObjectDataSource<T>
    {
        private readonly CancellationTokenSource _cancellationSource;

        /// <summary>
        /// Cancelled by <see cref="Finish"/>.
        /// </summary>
        protected readonly CancellationToken _cancellationToken;

        protected PhxObjectDataSource()
        {
            _cancellationSource = new CancellationTokenSource();
            _cancellationToken = _cancellationSource.Token;
        }

        public event Action<T, int> DataSourceChanged;

        public virtual bool Synchronous
        {
            get { return false; }
        }

        public virtual bool Dynamic
        {
            get { return false; }
        }

        /// <summary>
        /// The data of the last fetch, changed in place by dynamic sources.
        /// </summary>
        public T CachedData { get; protected set; }

        public abstract T Fetch();

        public abstract Task<T> FetchAsync();

        public virtual void Finish()
        {
            if (!_cancellationSource.IsCancellationRequested)
            {
                _cancellationSource.Cancel();
            }
        }

        /// <summary>
        /// Called by subclasses with the data a fetch produced, before returning it.
        /// </summary>
        protected virtual void OnFetch(T data)
        {
            CachedData = data;
        }

        /// <summary>
        /// Called by subclasses when the element at <paramref name="index"/> of
        /// <paramref name="data"/> changed; ignored once finished.
        /// </summary>
        protected virtual void OnDataSourceChanged(T data, int index)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            CachedData = data;
            DataSourceChanged?.Invoke(data, index);
        }
    }
}
