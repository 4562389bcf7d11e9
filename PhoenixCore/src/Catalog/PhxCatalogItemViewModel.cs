using System;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A tile of a catalog row. Its select and meta (play, details ...) commands are passed to the
    /// catalog that shows it; the catalog connects itself when it takes the tile into its items.
    /// </summary>
    public partial class PhxCatalogItemViewModel : MvxViewModel, IPhxCatalogItemViewModel
    {
        private readonly IPhxAsset _asset;

        private PhxCatalogItemRenderMode _renderMode;
        private PhxCatalogItemMeta _itemMeta;
        private string _line1, _line2, _line3;
        private PhxImageViewInfo _image;
        private PhxCatalogItemBadge _badge;
        private PhxCatalogItemProgress _progress;
        private bool _selected;
        private string _accessibilityLabel;

        private MvxCommand _selectCommand;
        private MvxCommand<PhxCatalogItemMeta> _metaCommand;

        private Action<IPhxCatalogItemViewModel> _selectHandler;
        private Action<PhxCatalogItemMetaCommandArgs> _metaHandler;

        /// <summary>
        /// The attributes of the last display change, read by subclasses when a new one arrives;
        /// starts as "not shown, not scrolling".
        /// </summary>
        protected PhxCatalogDisplayAttributes _displayAttributes;

        public PhxCatalogItemViewModel(IPhxAsset asset)
        {
            _asset = asset;
            _badge = PhxCatalogItemBadge.Empty();
            _progress = new PhxCatalogItemProgress(0, 1);
            _displayAttributes = new PhxCatalogDisplayAttributes(-1, -1, false, false);
        }

        public IPhxAsset Asset
        {
            get { return _asset; }
        }

        public PhxCatalogItemRenderMode RenderMode
        {
            get { return _renderMode; }
            set { SetProperty(ref _renderMode, value); }
        }

        public PhxCatalogItemMeta ItemMeta
        {
            get { return _itemMeta; }
            set { SetProperty(ref _itemMeta, value); }
        }

        public string Line1
        {
            get { return _line1; }
            set { SetProperty(ref _line1, value); }
        }

        public string Line2
        {
            get { return _line2; }
            set { SetProperty(ref _line2, value); }
        }

        public string Line3
        {
            get { return _line3; }
            set { SetProperty(ref _line3, value); }
        }

        public PhxImageViewInfo Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        /// <summary>
        /// Never null: setting null stores an empty badge.
        /// </summary>
        public PhxCatalogItemBadge Badge
        {
            get { return _badge; }
            set { SetProperty(ref _badge, value ?? PhxCatalogItemBadge.Empty()); }
        }

        /// <summary>
        /// Never null: setting null stores no progress.
        /// </summary>
        public PhxCatalogItemProgress Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value ?? new PhxCatalogItemProgress(0, 1)); }
        }

        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        public string AccessibilityLabel
        {
            get { return _accessibilityLabel; }
            set { SetProperty(ref _accessibilityLabel, value); }
        }

        /// <summary>
        /// Where the tile is on screen, set by the view as the list scrolls. Subclasses see each
        /// change in <see cref="OnDisplayAttributesChanged"/> before it is stored.
        /// </summary>
        public PhxCatalogDisplayAttributes DisplayAttributes
        {
            get { return _displayAttributes; }
            set
            {
                OnDisplayAttributesChanged(value);
                _displayAttributes = value ?? new PhxCatalogDisplayAttributes(-1, -1, false, false);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selects the tile in its catalog.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = new MvxCommand(() => _selectHandler?.Invoke(this)));
            }
        }

        /// <summary>
        /// Runs a tile action; the parameter is the <see cref="PhxCatalogItemMeta"/> of the
        /// button pressed.
        /// </summary>
        public ICommand MetaCommand
        {
            get
            {
                return _metaCommand ?? (_metaCommand = new MvxCommand<PhxCatalogItemMeta>(ExecuteMetaCommand));
            }
        }

        /// <summary>
        /// Called with the new attributes while <see cref="_displayAttributes"/> still holds the
        /// previous ones. Plain tiles do not react to being shown.
        /// </summary>
        protected virtual void OnDisplayAttributesChanged(PhxCatalogDisplayAttributes displayAttributes)
        {
        }

        /// <summary>
        /// Passes the action to the catalog holding the tile.
        /// </summary>
        protected virtual void ExecuteMetaCommand(PhxCatalogItemMeta meta)
        {
            _metaHandler?.Invoke(new PhxCatalogItemMetaCommandArgs(this, meta));
        }

        /// <summary>
        /// Connects the tile's commands to the catalog that shows it.
        /// </summary>
        internal void AttachToCatalog(Action<IPhxCatalogItemViewModel> selectHandler, Action<PhxCatalogItemMetaCommandArgs> metaHandler)
        {
            _selectHandler = selectHandler;
            _metaHandler = metaHandler;
        }
    }
}
