using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A page of catalog rows (home, kids, a category), with its toolbar: fetches the page's raw data (a canvas),
    /// converts it into rows, then loads every row. Initialize returns once all rows have loaded;
    /// Finalize finishes the rows and the sources.
    /// </summary>
    public partial class PhxCatalogListViewModel<T> : PhxToolbarViewModel
    {
        private readonly IPhxObjectDataSource<T> _dataSource;
        private readonly IPhxObjectListConverter<T, IPhxCatalogViewModel> _converter;

        private volatile bool _finished;
        private List<IPhxCatalogViewModel> _catalogs = new List<IPhxCatalogViewModel>();
        private ObservableCollection<IPhxCatalogViewModel> _items = new ObservableCollection<IPhxCatalogViewModel>();

        public PhxCatalogListViewModel(IPhxObjectDataSource<T> dataSource, IPhxObjectListConverter<T, IPhxCatalogViewModel> converter)
        {
            _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));
        }

        /// <summary>
        /// The page's rows, replaced as a whole when the page is loaded.
        /// </summary>
        public ObservableCollection<IPhxCatalogViewModel> Items
        {
            get { return _items; }
            private set
            {
                _items = value ?? new ObservableCollection<IPhxCatalogViewModel>();
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            List<IPhxCatalogViewModel> catalogs;
            try
            {
                catalogs = await FetchCatalogsAsync();
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Mvx.Warning("Catalog list failed to load: {0}", ex.Message);
                catalogs = new List<IPhxCatalogViewModel>();
            }

            if (_finished)
            {
                // Finalized while fetching: the rows were never shown, but their sources may hold
                // subscriptions.
                foreach (var catalog in catalogs)
                {
                    await catalog.Finalize();
                }
                return;
            }

            _catalogs = catalogs;
            InitializeList(catalogs);

            await Task.WhenAll(catalogs.Select(InitializeCatalogAsync));
        }

        public override async Task Finalize()
        {
            _finished = true;

            foreach (var catalog in _catalogs.ToList())
            {
                try
                {
                    await catalog.Finalize();
                }
                catch (Exception ex)
                {
                    Mvx.Warning("Catalog failed to finalize: {0}", ex.Message);
                }
            }

            _dataSource.Finish();
            _converter.Finish();

            await base.Finalize();
        }

        /// <summary>
        /// Takes the converted rows as the page's rows (on the main thread). Subclasses pick out
        /// special rows here.
        /// </summary>
        protected virtual void InitializeList(IEnumerable<IPhxCatalogViewModel> items)
        {
            var rows = new ObservableCollection<IPhxCatalogViewModel>(items.Where(arg => arg != null));
            RunOnMainThread(() => Items = rows);
        }

        private async Task<List<IPhxCatalogViewModel>> FetchCatalogsAsync()
        {
            IEnumerable<IPhxCatalogViewModel> converted = null;

            if (_dataSource.Synchronous)
            {
                var data = _dataSource.Fetch();
                if (data != null)
                {
                    converted = await _converter.ConvertAsync(data);
                }
            }

            if (converted == null)
            {
                var data = await _dataSource.FetchAsync();
                converted = data != null ? await _converter.ConvertAsync(data) : null;
            }

            return (converted ?? Enumerable.Empty<IPhxCatalogViewModel>()).Where(arg => arg != null).ToList();
        }

        /// <summary>
        /// Loads one row; a row that fails stays empty without stopping the others.
        /// </summary>
        private async Task InitializeCatalogAsync(IPhxCatalogViewModel catalog)
        {
            try
            {
                await catalog.Initialize();
            }
            catch (Exception ex)
            {
                Mvx.Warning("Catalog '{0}' failed to initialize: {1}", catalog.Tag, ex.Message);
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
    }
}
