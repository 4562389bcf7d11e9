using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Base of list converters. Subclasses say how a raw object is split into elements
    /// (<see cref="Convert"/>, <see cref="ConvertItem"/>); the asynchronous forms run the
    /// synchronous ones unless overridden. Per-asset view models come from
    /// <see cref="CatalogItemForAsset"/>.
    /// </summary>
    public abstract partial class PhxObjectListConverter<T1, T2> : IPhxObjectListConverter<T1, T2>
    {
        private readonly CancellationTokenSource _cancellationSource;

        /// <summary>
        /// Cancelled by <see cref="Finish"/>, when the catalog using this converter goes away.
        /// </summary>
        protected readonly CancellationToken _cancellationToken;

        protected PhxObjectListConverter()
        {
            _cancellationSource = new CancellationTokenSource();
            _cancellationToken = _cancellationSource.Token;
        }

        public abstract IEnumerable<T2> Convert(T1 raw);

        public virtual Task<IEnumerable<T2>> ConvertAsync(T1 raw)
        {
            return Task.FromResult(Convert(raw));
        }

        public abstract T2 ConvertItem(T1 raw, int position);

        public virtual Task<T2> ConvertItemAsync(T1 raw, int position)
        {
            return Task.FromResult(ConvertItem(raw, position));
        }

        public virtual void Finish()
        {
            if (!_cancellationSource.IsCancellationRequested)
            {
                _cancellationSource.Cancel();
            }
        }

        /// <summary>
        /// The view model for one asset of <paramref name="contentGroup"/>; by default the one
        /// <see cref="CreateCatalogItemViewModel"/> makes.
        /// </summary>
        protected virtual T2 CatalogItemForAsset(IPhxAsset asset, T1 contentGroup)
        {
            return CreateCatalogItemViewModel(asset);
        }

        /// <summary>
        /// A plain <see cref="PhxCatalogItemViewModel"/> for the asset when that fits
        /// <typeparamref name="T2"/>, otherwise the default of <typeparamref name="T2"/>.
        /// </summary>
        protected virtual T2 CreateCatalogItemViewModel(IPhxAsset asset)
        {
            if (!typeof(T2).IsAssignableFrom(typeof(PhxCatalogItemViewModel)))
            {
                return default(T2);
            }
            return (T2)(object)new PhxCatalogItemViewModel(asset);
        }
    }
}
