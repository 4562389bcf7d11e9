using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A catalog row (carousel): fetches its raw data from the data source, converts it into tiles
    /// and reloads when its updater says so. Initialize loads the tiles and starts the updater;
    /// Finalize stops both. Loads are serialised; the tile collection is replaced, or a changed
    /// tile swapped in, on the main thread.
    /// </summary>
    public partial class PhxCatalogViewModel<T1, T2> : PhxViewModel, IPhxCatalogViewModel
        where T2 : class, IPhxCatalogItemViewModel
    {
        private readonly IPhxObjectDataSource<T1> _dataSource;
        private readonly IPhxObjectListConverter<T1, T2> _converter;
        private readonly IPhxCatalogUpdater _catalogUpdater;
        private readonly PhxCatalogType _catalogType;
        private readonly SemaphoreSlim _loadLock = new SemaphoreSlim(1, 1);

        private volatile bool _finished;
        private bool _itemsMatchData;

        private ObservableCollection<T2> _items = new ObservableCollection<T2>();
        private string _title;
        private string _tag;
        private PhxCatalogContentMode _contentMode;
        private PhxCatalogRenderMode _renderMode;
        private PhxImageViewInfo _image;
        private string _accessibilityLabel;

        private MvxCommand<T2> _selectCommand;
        private MvxCommand<PhxCatalogItemMetaCommandArgs> _metaCommand;
        private MvxCommand<PhxCatalogMeta> _catalogMetaCommand;

        public PhxCatalogViewModel(IPhxObjectDataSource<T1> dataSource, IPhxObjectListConverter<T1, T2> presenterConverter, IPhxCatalogUpdater catalogUpdater, PhxCatalogType catalogType)
        {
            _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            _converter = presenterConverter ?? throw new ArgumentNullException(nameof(presenterConverter));
            _catalogUpdater = catalogUpdater;
            _catalogType = catalogType;
        }

        #region Properties

        public PhxCatalogType CatalogType
        {
            get { return _catalogType; }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string Tag
        {
            get { return _tag; }
            set { SetProperty(ref _tag, value); }
        }

        public PhxCatalogContentMode ContentMode
        {
            get { return _contentMode; }
            set { SetProperty(ref _contentMode, value); }
        }

        public PhxCatalogRenderMode RenderMode
        {
            get { return _renderMode; }
            set { SetProperty(ref _renderMode, value); }
        }

        public PhxImageViewInfo Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public string AccessibilityLabel
        {
            get { return _accessibilityLabel; }
            set { SetProperty(ref _accessibilityLabel, value); }
        }

        /// <summary>
        /// The row's tiles. Replaced as a whole on each load (watch the property), changed in
        /// place when a single tile changes.
        /// </summary>
        public ObservableCollection<T2> Items
        {
            get { return _items; }
            private set
            {
                _items = value ?? new ObservableCollection<T2>();
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(ItemCount));
                RaisePropertyChanged(nameof(ItemRenderHint));
            }
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        public PhxCatalogItemRenderMode ItemRenderHint
        {
            get
            {
                var first = _items.FirstOrDefault(arg => arg != null);
                return first != null ? first.RenderMode : default(PhxCatalogItemRenderMode);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Selects a tile of the row; the parameter is the tile.
        /// </summary>
        public MvxCommand<T2> SelectCommand
        {
            get { return _selectCommand ?? (_selectCommand = new MvxCommand<T2>(item => ExecuteSelectCommand(item), item => item != null)); }
        }

        /// <summary>
        /// Runs a tile action; the tiles send theirs here.
        /// </summary>
        public MvxCommand<PhxCatalogItemMetaCommandArgs> MetaCommand
        {
            get { return _metaCommand ?? (_metaCommand = new MvxCommand<PhxCatalogItemMetaCommandArgs>(args => ExecuteMetaCommand(args), args => args != null)); }
        }

        /// <summary>
        /// Runs an action of the whole row (see all ...).
        /// </summary>
        public MvxCommand<PhxCatalogMeta> CatalogMetaCommand
        {
            get { return _catalogMetaCommand ?? (_catalogMetaCommand = new MvxCommand<PhxCatalogMeta>(meta => ExecuteCatalogMetaCommand(meta))); }
        }

        /// <summary>
        /// Marks the tile as the row's selected one.
        /// </summary>
        protected virtual void ExecuteSelectCommand(T2 item)
        {
            foreach (var tile in _items.Where(arg => arg != null))
            {
                tile.Selected = ReferenceEquals(tile, item);
            }
        }

        /// <summary>
        /// A details action selects the tile; other actions need a subclass that knows what to
        /// play or open.
        /// </summary>
        protected virtual void ExecuteMetaCommand(PhxCatalogItemMetaCommandArgs args)
        {
            if (args.Meta == PhxCatalogItemMeta.DETAILS_ACTION && args.Sender is T2 item)
            {
                ExecuteSelectCommand(item);
            }
        }

        /// <summary>
        /// SEE_FIRST_ITEM_ACTION selects the first tile; other row actions need a subclass that
        /// knows where they lead.
        /// </summary>
        protected virtual void ExecuteCatalogMetaCommand(PhxCatalogMeta meta)
        {
            if (meta == PhxCatalogMeta.SEE_FIRST_ITEM_ACTION)
            {
                var first = _items.FirstOrDefault(arg => arg != null);
                if (first != null)
                {
                    ExecuteSelectCommand(first);
                }
            }
        }

        #endregion

        #region Life cycle

        public override async Task Initialize()
        {
            await base.Initialize();

            _dataSource.DataSourceChanged += HandleDataSourceChanged;

            await LoadAsync();

            if (!_finished && _catalogUpdater != null)
            {
                _catalogUpdater.Start(UpdateTriggered);
            }
        }

        public override async Task Finalize()
        {
            _finished = true;

            _catalogUpdater?.Finish();
            _dataSource.DataSourceChanged -= HandleDataSourceChanged;
            _dataSource.Finish();
            _converter.Finish();

            await base.Finalize();
        }

        /// <summary>
        /// Called by the updater, on any thread; loads the row again in the background.
        /// </summary>
        public virtual void UpdateTriggered(PhxCatalogChangeReason reason, object context)
        {
            if (_finished)
            {
                return;
            }

            Task.Run(LoadAsync);
        }

        #endregion

        #region Loading

        /// <summary>
        /// Fetches (synchronously when the source can answer at once) and converts the row's data,
        /// then replaces the tiles. Failures leave the current tiles in place.
        /// </summary>
        private async Task LoadAsync()
        {
            await _loadLock.WaitAsync();
            try
            {
                if (_finished)
                {
                    return;
                }

                IEnumerable<T2> converted = null;

                if (_dataSource.Synchronous)
                {
                    var data = _dataSource.Fetch();
                    if (data != null)
                    {
                        converted = _converter.Convert(data);
                    }
                }

                if (converted == null)
                {
                    var data = await _dataSource.FetchAsync();
                    converted = data != null ? await _converter.ConvertAsync(data) : Enumerable.Empty<T2>();
                }

                var all = (converted ?? Enumerable.Empty<T2>()).ToList();
                var tiles = all.Where(arg => arg != null).ToList();

                if (_finished)
                {
                    return;
                }

                foreach (var tile in tiles)
                {
                    AttachTile(tile);
                }

                RunOnMainThread(() =>
                {
                    _itemsMatchData = tiles.Count == all.Count;
                    Items = new ObservableCollection<T2>(tiles);
                });
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Mvx.Warning("Catalog '{0}' failed to load: {1}", _title, ex.Message);
            }
            finally
            {
                _loadLock.Release();
            }
        }

        /// <summary>
        /// Swaps in the tile for the changed element; when the tiles do not line up one to one
        /// with the data, the whole row is converted again.
        /// </summary>
        private void HandleDataSourceChanged(T1 data, int index)
        {
            if (_finished)
            {
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    if (!_itemsMatchData)
                    {
                        var tiles = (await _converter.ConvertAsync(data) ?? Enumerable.Empty<T2>()).Where(arg => arg != null).ToList();
                        foreach (var tile in tiles)
                        {
                            AttachTile(tile);
                        }
                        RunOnMainThread(() => Items = new ObservableCollection<T2>(tiles));
                        return;
                    }

                    var item = await _converter.ConvertItemAsync(data, index);
                    if (item == null || _finished)
                    {
                        return;
                    }

                    AttachTile(item);
                    RunOnMainThread(() =>
                    {
                        if (index >= 0 && index < _items.Count)
                        {
                            _items[index] = item;
                            RaisePropertyChanged(nameof(ItemRenderHint));
                        }
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Warning("Catalog '{0}' failed to update item {1}: {2}", _title, index, ex.Message);
                }
            });
        }

        private void AttachTile(T2 tile)
        {
            var catalogItem = tile as PhxCatalogItemViewModel;
            if (catalogItem != null)
            {
                catalogItem.AttachToCatalog(
                    selected =>
                    {
                        if (selected is T2 typed)
                        {
                            SelectCommand.Execute(typed);
                        }
                    },
                    args => MetaCommand.Execute(args));
            }
        }

        private static void RunOnMainThread(Action action)
        {
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher) && dispatcher != null)
            {
                dispatcher.RequestMainThreadAction(action, false);
            }
            else
            {
                action();
            }
        }

        #endregion
    }
}
