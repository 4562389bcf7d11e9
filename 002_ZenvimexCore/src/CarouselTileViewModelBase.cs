/*
 * Holds the shared bindable state of a carousel tile: a sort key, a size type and a focus flag,
 * each raising a property change when set. Setting the size type also makes the derived tile
 * refresh its progress, and tiles sort by their key.
 */
#region

using System;
using MvvmCross.Core.ViewModels;

#endregion

namespace Zenvimex.Core
{
    [Obsolete]
    public abstract class CarouselTileViewModelBase : MvxViewModel, IComparable
    {
        #region Properties

        public CarouselViewModel ViewModel { get; set; }
        public int CarouselCollectionIndex { get; set; }
        public Guid CarouselId { get; set; }

        private int _tileKey;
        private TileSizeType _sizeType;
        private bool _hasFocus;
        /// <summary>
        /// Only the NORMAL_TV and SMALL_PLAY_INFO sizes count as portrait; every other size does
        /// not.
        /// </summary>
        public bool IsPortraitTile => _sizeType == TileSizeType.NORMAL_TV ||
                                      _sizeType == TileSizeType.SMALL_PLAY_INFO;

        public int TileKey
        {
            get
            {
                return _tileKey;
            }

            set
            {
                _tileKey = value;
                RaisePropertyChanged(() => TileKey);
            }
        }

        public TileSizeType SizeType
        {
            get
            {
                return _sizeType;
            }

            set
            {
                _sizeType = value;
                RaisePropertyChanged(() => SizeType);
                // Runs on every set, even when the size is unchanged.
                UpdateTileProgress();
            }
        }

        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }

            set
            {
                _hasFocus = value;
                RaisePropertyChanged(() => HasFocus);
            }
        }

        #endregion
        #region Abstract Methods

        protected abstract void UpdateTileProgress();

        #endregion
        #region Lifecycle

        protected CarouselTileViewModelBase()
        {
            // The key starts as the hash code, so CompareTo orders tiles by it until a caller
            // assigns another key.
            TileKey = GetHashCode();
        }

        public virtual int CompareTo(object obj)
        {
            // A null or non-tile argument throws here instead of returning an ordering.
            return TileKey.CompareTo(((CarouselTileViewModelBase)obj).TileKey);
        }

        #endregion
    }
}
