using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using PCLStorage;
using Phoenix.Core;
using Zenvimex.Core.Interfaces;
using System.Diagnostics;

namespace Zenvimex.Core
{
    /// <summary>
    /// Tile list for a whole page. In merged mode every carousel in Items is flattened into
    /// UnifiedTiles, kept grouped and in carousel order by each tile's CarouselCollectionIndex.
    /// </summary>
    [Obsolete]
	public class PageBundle : PhxViewModel, IDisposable
	{
		private ExtendedObservableCollection<CarouselTileViewModelBase> _unifiedTiles;
		public ExtendedObservableCollection<CarouselTileViewModelBase> UnifiedTiles
		{
			get
			{
				return _unifiedTiles;
			}
			private set
			{
				_unifiedTiles = value;
				RaisePropertyChanged(() => UnifiedTiles);
			}
		}
        
		public string ErrorCode { get; set; }        

		private IPhxBackgroundThreadDispatcher _backgroundThreadDispatcher;
		private IPhxMainThreadDispatcher _mainThreadDispatcher;
		private IAssetBaseToCarouselTileViewModelConverter _assetBaseConverter;
        private IApplicationProperties _applicationProperties;
		private IPlatformProperties _platformProperties;
        private IZenvimexSetupBundle _setupBundle;

		private readonly IMvxMessenger _messageHub;
		private MvxSubscriptionToken _invalidatePageBundleSubscriptionToken;

		public bool IsTileFocusEnabled { get; set; }

		//HasFilteredOutContent determines initial display of "not supported" messaging
		public bool HasFilteredOutContent { get; set; }

		private readonly Guid CarouselId = Guid.NewGuid();

		private bool _mergedPageBundle = true;

		// MONKEY PATCH: Weak apis for parent pages on PageBundle
		private WeakReference<IPageBundleDelegate> _weakPageBundleDelegate;
		public IPageBundleDelegate WeakDelegate
		{
			get
			{
				IPageBundleDelegate resolvedDelegate;
				if (_weakPageBundleDelegate != null && _weakPageBundleDelegate.TryGetTarget(out resolvedDelegate))
				{
					return resolvedDelegate;
				}

				return null;
			}
			set
			{
				if (value != null)
				{
					_weakPageBundleDelegate = new WeakReference<IPageBundleDelegate>(value);
				}
				else
				{
					_weakPageBundleDelegate = null;
				}
			}
		}

		private Func<Task> _refreshTask = null;

		/// <summary>
		/// Visibility of View for Refresh
		/// </summary>
		private bool _isVisible = false;

		/// <summary>
		/// Visibility of View for Refresh
		/// </summary>
		private bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;

				if (IsRefreshPending && _isVisible)
				{
					Refresh();
				}
			}
		}

		/// <summary>
		/// Invalidates the page when there is a change detected
		/// </summary>
		public bool IsRefreshPending = false;

		private string _initialAssetIdToFocusOn;
		public string InitialAssetIdToFocusOn
		{
			get
			{
				return _initialAssetIdToFocusOn;
			}
			set
			{
				// The comparison is done before SetProperty, so changing the id re-arms initial
				// focus and setting the same id again does not.
				var hasChanged = _initialAssetIdToFocusOn != value;
				SetProperty(ref _initialAssetIdToFocusOn, value);

				if (hasChanged)
				{
					_hasInitialFocusBeenSet = false;
				}
			}
		}

		private bool _hasInitialFocusBeenSet;

		#region Duplicate show id filter

		public bool IsUniqueShowFilterEnabled { get; set; }

		/// <summary>
		/// Returns true when the tile must be skipped. Among tiles with the same ShowId, the one
		/// from the carousel with the lower index wins. For example, if show S is already shown
		/// from carousel 3 and arrives again from carousel 1, the carousel 3 copy is removed and
		/// the new one is kept. If it arrives from carousel 5, it is dropped.
		/// </summary>
		private bool FilterOutByShowId(CarouselTileViewModel tileToAdd, List<CarouselTileViewModelBase> tilesToAdd)
		{
			if (!IsUniqueShowFilterEnabled)
			{
				return false;
			}

			// This only checks tiles gathered in the current pass for this carousel, which are not
			// yet in UnifiedTiles. It keeps a show from appearing twice inside one carousel.
			if (_setupBundle != null && _setupBundle.IsDuplicateFilterEnabledWithinSource && tilesToAdd.OfType<CarouselTileViewModel>().FirstOrDefault(x => x.ShowId == tileToAdd.ShowId) != null)
			{
				return true;
			}

			var existingTile = UnifiedTiles.OfType<CarouselTileViewModel>().FirstOrDefault(x => x.ShowId == tileToAdd.ShowId);
			if (existingTile == null)
			{
				return false;
			}

			// When the indexes are equal, the code falls through and the new tile is filtered out.
			if (existingTile.CarouselCollectionIndex > tileToAdd.CarouselCollectionIndex)
			{
				//The existing tile has appeared in a 'lower' carousel than the new tile  - remove the existing tile and keep the new one
				_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
				{
					// Removing a tile changes the collection 
					UnifiedTiles.RemoveItem(existingTile);
				});
				return false;
			}

			//the new tile has appeared in a 'lower' carousel then the existing tile - filter out the new tile
			return true;
		}

		#endregion

		private ObservableCollection<CarouselViewModel> _items;
		public ObservableCollection<CarouselViewModel> Items
		{
			get { return _items; }
			set
			{
				// Handlers on the old carousels are detached and the carousels finalized before
				// the new collection is taken, so old carousels no longer trigger merges into this
				// page.
				if (_items != null)
				{
					if(_mergedPageBundle)
						UnsubscribeFromItemCollectionChanges();

					foreach (var item in Items)
					{
                        RemoveChildViewModel(item);
						item.Finalize();
					}
				}
				_items = value;

                foreach (var item in value)
                {
                    AddChildViewModel(item);
                }

				if (_mergedPageBundle)
				{
					SubscribeToItemCollectionChanges();

					// A merge is only queued when some carousel already has tiles. Empty carousels
					// are merged later through TileCollectionInitialised.
					if (_items != null && _items.Any(x => x.Tiles.Any()))
					{
						_backgroundThreadDispatcher.RequestBackgroundThreadAction(async () => await UpdateTilesCollection());					
					}
				}
			}
		}



        /// <summary>
		/// The backing field for the property NumberOfRows.
		/// </summary>
		private int numberOfRows;

		/// <summary>
		/// Sets and gets the NumberOfRows value which indicates the maximum number of rows to show per page bundle. Set to 0 to show all rows (Use SetCarousels to update).
		/// </summary>
		public int NumberOfRows
		{
			get { return numberOfRows; }
			set
			{
				numberOfRows = value;
				this.RaisePropertyChanged(() => NumberOfRows);
			}
		}

		private CarouselTileViewModelBase _selectedItem;
		public CarouselTileViewModelBase SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			private set
			{
				SetProperty(ref _selectedItem, value);				
				SelectedItemIndex = UnifiedTiles.IndexOf(value);
			}
		}

		private bool _hasFinishedLoading;
		public bool HasFinishedLoading
		{
			get
			{
				return _hasFinishedLoading;
			}
			set
			{
				SetProperty(ref _hasFinishedLoading, value);
			}
		}

		private bool _hasNoContent;
		public bool HasNoContent
		{
			get
			{
				return _hasNoContent;
			}
			set
			{
				SetProperty(ref _hasNoContent, value);

				if (value && (CollectionChangedHasNoContent != null))
				{
					CollectionChangedHasNoContent(this, EventArgs.Empty);
				}
			}
		}
		public event EventHandler CollectionChangedHasNoContent;

		private int _selectedItemIndex;
		public int SelectedItemIndex
		{
			get
			{
				return _selectedItemIndex;
			}
			private set
			{
				SetProperty(ref _selectedItemIndex, value);
			}
		}

		public PageBundle()
		{
			UnifiedTiles = new ExtendedObservableCollection<CarouselTileViewModelBase>();
			_backgroundThreadDispatcher = Mvx.Resolve<IPhxBackgroundThreadDispatcher>();
			_mainThreadDispatcher = Mvx.Resolve<IPhxMainThreadDispatcher>();
			_assetBaseConverter = Mvx.Resolve<IAssetBaseToCarouselTileViewModelConverter>();
            _applicationProperties = Mvx.Resolve<IApplicationProperties>();
			_platformProperties = Mvx.Resolve<IPlatformProperties>();
			_messageHub = Mvx.Resolve<IMvxMessenger>();
			var api = Mvx.Resolve<IZenvimexAPIService>();

			// The behaviour key switches the page to unmerged mode. In that mode no setup bundle
			// is fetched, no invalidate messages are received, and tile changes are not merged.
			var unmergedBehaviour = Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("unmerged_page_bundle");
			_mergedPageBundle = !unmergedBehaviour;
			if(_mergedPageBundle)
			{
				PhxTask.RunOnBackground(async () =>
			   {
				   var setupbundle = await api.FetchSetupBundleAsync();
				   _setupBundle = (IZenvimexSetupBundle) setupbundle;
			   });

				_invalidatePageBundleSubscriptionToken = _messageHub.Subscribe<InvalidatePageBundleMessage>(HandleInvalidatePageBundle);
			}
			Items = new ObservableCollection<CarouselViewModel>();
		}

		public PageBundle(List<AssetBase> assetList) : this()
		{
			// This is set after the chained constructor has run, so the work that constructor did
			// for merged mode has already happened.
			_mergedPageBundle = false;
			var carouselVM = new CarouselViewModel();
			var tiles = _assetBaseConverter.Convert(assetList, typeof(ObservableCollection<CarouselTileViewModel>), new ConverterContext { Presenter = PresentingContext.KIDS }, null) as ObservableCollection<CarouselTileViewModel>;
			carouselVM.Tiles = new ObservableCollection<CarouselTileViewModel>(tiles);

			var items = new ObservableCollection<CarouselViewModel> { carouselVM }; 
			Items = items;
		}

		public async Task OnRefresh(Func<Task> action)
		{
			_refreshTask = action;

			// Only refresh when the action has be delegated
			if (action != null)
			{
				Refresh(true);
			}
		}

		public async Task SetDownloadCollection(List<IDownloadItem> assetList)
		{
			await ClearSource();
			var convertor = new DownloadItemToCarouselTileViewModelConverterBase(_platformProperties, _applicationProperties);
			var tiles = convertor.Convert(assetList.OfType<AssetBase>().ToList(), typeof(ObservableCollection<DownloadCarouselTileViewModel>), new ConverterContext { Presenter = PresentingContext.KIDS, TargetTileType = typeof(DownloadCarouselTileViewModel) }, null) as ObservableCollection<CarouselTileViewModel>;
			
			await AddItemsAsync(tiles, CarouselTileViewModelFilterSelection.AllOff);
		}

		public async Task AddItemsAsync(ObservableCollection<CarouselTileViewModel> tiles, ICarouselTileViewModelFilterSelection filterSelection = null)
		{
			var carouselVM = new CarouselViewModel();
			carouselVM.Tiles = tiles;
			carouselVM.State = CarouselViewModel.LoadState.LOADED;
			await AddItemsAsync(new [] { carouselVM }, filterSelection);
		}

		public async Task AddItemsAsync(IEnumerable<CarouselViewModel> items, ICarouselTileViewModelFilterSelection filterSelection = null)
		{
			this.Items.AddRange(items.ToArray());
			// In merged mode each new carousel triggers a re-merge when its tiles are initialised,
			// on top of the immediate merge below.
			foreach (var item in items)
			{
				if(_mergedPageBundle)
					item.TileCollectionInitialised += Item_TilesCollectionUpdate;
				AddChildViewModel(item);
			}
			if (_mergedPageBundle)
				await UpdateTilesCollection(filterSelection);

		}

		public void Dispose()
		{
			UnsubscribeFromItemCollectionChanges();
		}

        public override async Task Finalize()
		{
			if (_invalidatePageBundleSubscriptionToken != null)
			{
				_invalidatePageBundleSubscriptionToken.Dispose();
				_invalidatePageBundleSubscriptionToken = null;
			}

            await base.Finalize();
		}
        
        public async Task ClearSource()
        {
            // The write lock is held for the whole clear, so no merge can interleave with it.
            // Child tiles are finalized before both collections are emptied.
            using (var releaser = await UnifiedTiles.WriteLock.LockAsync())
            {
                UnsubscribeFromItemCollectionChanges();

                foreach (var item in Items)
                {
                    RemoveChildViewModel(item);
                    await item.Finalize();
                }

				// Collections bound to the view are cleared on the main thread.
				var tilesToFinalize = new List<CarouselTileViewModel>();
				_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
				{
					Items.Clear();

	                // Note: Refreshed carousels can cause the allocation of new entries to existing entries in the collection. 
	                //       In order to cleanup correctly, iterate through the Tile collections and remove their child view models.
	                foreach (var tile in UnifiedTiles.OfType<CarouselTileViewModel>())
	                {
						tile.Cleanup();
						tilesToFinalize.Add(tile);
	                }

					UnifiedTiles.Clear();
				});

				foreach (var tile in tilesToFinalize)
				{
					await tile.ViewModel.Finalize();
				}
            }
        }

		public async Task UpdateTilesCollection(ICarouselTileViewModelFilterSelection filterSelection = null)
		{
			try
			{
				ICarouselTileViewModelFilter tileFilter = null;
				// The supported-content filter is applied only for the kids product. Elsewhere
				// tileFilter stays null and every tile is kept.
				if (_applicationProperties.ProductType == ProductType.KIDS)
				{
					tileFilter = Mvx.Resolve<ICarouselTileViewModelFilter>();
					if (filterSelection == null)
					{
						await tileFilter.InitialiseFilterAsync();
					}
					else
					{
						await tileFilter.InitialiseFilterAsync(filterSelection);
					}
				}

				using (var releaser = await UnifiedTiles.WriteLock.LockAsync())
				{
					HasFilteredOutContent = false;
					// For each carousel update the view model carousel's
					for (int iCarousel = 0; iCarousel < _items.Count; iCarousel++)
					{
						var item = _items[iCarousel];

						// For each of the carousel, perform the appropriate tasks based on i't current state.
						if(AddRemoveLoadingTile(item))
						{
							// AddRemoveLoadingTile returned true, meaning this carousel is still
							// loading and only a single loading tile is shown for it.
							break;
						}

						UpdateTiles(item, tileFilter);
						RemoveOldTiles(item, tileFilter);
						Reorder(item);
					}

					// Filler tiles are only used for layouts with more than one row. A value of 0
					// means all rows and gets no fillers.
					if (NumberOfRows > 1)
					{
						AddFillerTiles();
					}

					// Update HasFinishedLoading
					HasFinishedLoading = _items.All(x => x.State != CarouselViewModel.LoadState.LOADING);

					// Update HasNoContent
					HasNoContent = HasFinishedLoading && HasFilteredOutContent && UnifiedTiles.Count == 0;
				}

				// Initial focus is applied once per InitialAssetIdToFocusOn value. It is retried
				// on later updates until the tile with that asset id shows up.
				if (IsTileFocusEnabled && !_hasInitialFocusBeenSet && !string.IsNullOrEmpty(InitialAssetIdToFocusOn))
				{
					var tile = UnifiedTiles.OfType<CarouselTileViewModel>().FirstOrDefault(x => x.Asset.Id == InitialAssetIdToFocusOn);
					if (tile != null)
					{
						await SetFocus(tile);
						_hasInitialFocusBeenSet = true;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		#region Focus State Management

		public async Task SetFocus(CarouselTileViewModel carouselTileViewModel)
		{
			if (!IsTileFocusEnabled)
			{
				return;
			}

			using (var releaser = await UnifiedTiles.WriteLock.LockAsync())
			{
				// The previous tile loses focus even when the new tile is rejected below. A
				// key-icon tile therefore leaves no tile focused, while SelectedItem stays as it
				// was.
				if (SelectedItem != null)
				{
					SelectedItem.HasFocus = false;
				}

				if(carouselTileViewModel.ShowKeyIcon)
				{
					return;
				}
				carouselTileViewModel.HasFocus = true;
				SelectedItem = carouselTileViewModel;
			}
		}

		#endregion

		private void UpdateTiles(CarouselViewModel item, ICarouselTileViewModelFilter tileFilter)
		{
			try
			{
                // Cant merge any if the  tile count of the item is 0
                if(item.Tiles.Count == 0)
                {
                   return; 
                }
				var indexOfItem = _items.IndexOf(item);
				var index = 0;
				var tilesToAdd = new List<CarouselTileViewModelBase>();

				for (var iTile = 0; iTile < item.Tiles.Count; iTile++)
				{
					var tile = item.Tiles[iTile];

					tile.ViewModel = item;
					tile.CarouselCollectionIndex = indexOfItem;
					tile.CarouselId = CarouselId;

					if (tileFilter != null && !tileFilter.ShouldBeRetained(tile))
					{
						HasFilteredOutContent = true;
						continue;
					}

					if(FilterOutByShowId(tile, tilesToAdd))
					{
						HasFilteredOutContent = true;
						continue;
					}

					// A tile whose key is already merged is not re-added. ReplaceTile only
					// refreshes its properties in place.
					if (UnifiedTiles.Any(x => x.TileKey == tile.TileKey))
					{
						ReplaceTile(tile);
					}
					else
					{
						// Add the tile to the tilesToAdd collection
						tilesToAdd.Add(tile);
					}
				}

				// If we have no tiles to add, then just break out of the for loop
				if (tilesToAdd.Count == 0)
				{
					return;
				}

				// Find the index to insert the tiles at.
				for (var iTile = UnifiedTiles.Count - 1; iTile >= 0; iTile--)
				{
					var unifiedTile = UnifiedTiles[iTile];
					var unifiedTileIsFillerTile = unifiedTile.GetType() == typeof(CarouselFillerTileViewModel);
					var unifiedTileLoadingTileViewModel = unifiedTile.GetType() == typeof(CarouselLoadingTileViewModel);

					// We need to exclude filler tiles, loading tiles and tiles that have a higher index that the current item.
					if (unifiedTileIsFillerTile || unifiedTileLoadingTileViewModel || unifiedTile.CarouselCollectionIndex > indexOfItem)
					{
						continue;
					}

					// Now that we have the unifiedTile that has the same collection index, we just need to increment the 
					// index by one and insert new items in the appropriate location.
					index = iTile + 1;
					break;
				}

				AddTile(index, tilesToAdd);
			}
			catch (Exception)
			{
			}
		}

		private void AddTile(int indexToInsertAt, IEnumerable<CarouselTileViewModelBase> tilesToAdd)
		{
			if (UnifiedTiles.Count == 0 || indexToInsertAt == UnifiedTiles.Count)
			{
				_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
				{
					UnifiedTiles.AddRange(tilesToAdd);
				});
			}
			else
			{
				_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
					{
						UnifiedTiles.InsertRange(indexToInsertAt, tilesToAdd);
					});
			}
		}

		private void Reorder(CarouselViewModel item)
		{
            // Cant merge any if the  tile count of the item is 0
            if (item.Tiles.Count == 0)
            {
                return;
            }

			var indexOfItem = _items.IndexOf(item);
			var target = UnifiedTiles.FirstOrDefault(x => x.CarouselCollectionIndex == indexOfItem);

			if(target == null)
			{
				return;
			}

			// This assumes the carousel's tiles sit together in UnifiedTiles starting here.
			// Position within the carousel is then indexOfFirstTile plus the tile's position in
			// item.Tiles.
			var indexOfFirstTile = UnifiedTiles.IndexOf(target);

			var itemsInUnifiedTiles = UnifiedTiles
				.OfType<CarouselTileViewModel>()
				.Where(x => x.CarouselCollectionIndex == indexOfItem)
				.ToList();

			var orderedTilesInItem = new List<CarouselTileViewModel>();
			foreach (var itemTile in item.Tiles)
			{
				// Only tiles that are still merged are counted. Filtered-out tiles take no
				// position, so desired indexes stay contiguous.
				var itemtileInUnifiedTiles = itemsInUnifiedTiles.FirstOrDefault(x => x.TileKey == itemTile.TileKey);
				if (itemtileInUnifiedTiles != null)
				{
					orderedTilesInItem.Add(itemTile);
				}
			}

			foreach (var unifiedTile in itemsInUnifiedTiles)
			{
				var currentIndex = itemsInUnifiedTiles.IndexOf(unifiedTile);
				var itemTile = orderedTilesInItem.FirstOrDefault(x => x.TileKey == unifiedTile.TileKey);
				var desiredIndex = orderedTilesInItem.IndexOf(itemTile);

				// In order to replace tiles after swapping, we need to remove the tile that is swapped
				if (currentIndex != desiredIndex)
				{
					// For example, if the carousel starts at position 10 and a tile belongs third,
					// it is removed and then reinserted at 12.
					var indexToInsertAt = indexOfFirstTile + desiredIndex;
					_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
					{
						UnifiedTiles.RemoveItem(unifiedTile);
					});

					AddTile(indexToInsertAt, new[] { unifiedTile });
				}
			}
		}

		/// <summary>
		/// Returns true when the caller should stop processing this and all later carousels because
		/// this one is not yet loaded. At most one loading tile exists in UnifiedTiles at a time.
		/// </summary>
		private bool AddRemoveLoadingTile(CarouselViewModel item)
		{
			var hasReturned = false;

			try
			{
				// Determine whether we have a loading tile in the unified collection.
				var loadingTile = UnifiedTiles.FirstOrDefault(x => x.GetType() == typeof(CarouselLoadingTileViewModel));

				// If the item is currently loading and we don't have a loading tile in the collection,
				// then add a loading tile, otherwise do nothing.
				var isLoading = (item.State != CarouselViewModel.LoadState.LOADED);
				var hasLoadingTileInCollection = (loadingTile != null);
				// Any state other than LOADED counts as loading here. RemoveOldTiles only skips
				// the LOADING state.
				if (isLoading && !hasLoadingTileInCollection)
				{
					hasReturned = true;

					// Using a call to _mainThreadDispatcher is needed because if tiles are continually done in the background
					// and a new carousel requires a loading tile, an exception is thrown when the animation begins (E.g. on pull down to refresh).
					_mainThreadDispatcher.RequestSynchronousMainThreadAction(async () =>
					{
						var loadingTiles = new List<CarouselTileViewModelBase>();
						loadingTiles.Add(new CarouselLoadingTileViewModel());
						using (var releaser = await UnifiedTiles.WriteLock.LockAsync())
						{
							UnifiedTiles.AddRange(loadingTiles);
						}
					});
				}
				else if (isLoading && hasLoadingTileInCollection)
				{
					hasReturned = true;
				}
				else if (!isLoading && hasLoadingTileInCollection)
				{

					//fire this call off in a dispatcher so that there isnt any chance of a deadlock 
					//if we happen to be removing loading tiles at the same time as tiles are being added
					_mainThreadDispatcher.RequestSynchronousMainThreadAction(async () =>
					{
						using (var releaser = await UnifiedTiles.WriteLock.LockAsync())
						{
							UnifiedTiles.RemoveItem(loadingTile);
						}
					});
				}
			}
			catch (Exception)
			{
			}

			return hasReturned;
		}

		private void RemoveOldTiles(CarouselViewModel item, ICarouselTileViewModelFilter tileFilter)
		{
			try
			{
				// As tiles cannot be added from items which are still loading, removal should take place against tiles
				// which are already in the unified tile list. Hence, if the current item is loading, just return.
				if (item.State == CarouselViewModel.LoadState.LOADING)
				{
					return;
				}

                int indexOfItem;
                indexOfItem = _items.IndexOf(item);

				var unifiedTilesForItem = 
					UnifiedTiles.OfType<CarouselTileViewModel>()
					.Where(x => x.CarouselCollectionIndex == indexOfItem)
					.ToList();

				// Remove the old tiles
				for (int iTile = unifiedTilesForItem.Count() - 1; iTile >= 0; iTile--)
				{
					var tile = unifiedTilesForItem.ElementAt(iTile);

					var tileInCarousel = item.Tiles.Any(x => x.TileKey == tile.TileKey);
					// Tiles that were already merged are checked against the filter again, so a
					// tile that becomes unsupported later is removed as well.
					var tileShownBySupportedMedia = tileFilter == null || tileFilter.ShouldBeRetained(tile);

					// If the tile is no longer in the carousel or (in the case of showing supported media on kids)
					// is not supported by the STB, then remove the tile.
					if (!tileInCarousel || !tileShownBySupportedMedia)
					{
						_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
						{
							// Removing a tile changes the collection 
							UnifiedTiles.RemoveItem(tile);
						});
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void ReplaceTile(CarouselTileViewModelBase tile)
		{
			for (var unifiedTileIndex = 0; unifiedTileIndex < UnifiedTiles.Count; unifiedTileIndex++)
			{
				var unifiedTile = UnifiedTiles[unifiedTileIndex];
				if (unifiedTile.TileKey == tile.TileKey)
				{
					//We only want to replace KidsTiles
					if (!(unifiedTile is KidsCarouselTileViewModel))
					{
						break;
					}

					//Update the properties of the TileToBeReplaced with the TileToReplaceWith
					((KidsCarouselTileViewModel)unifiedTile).UpdateProperties((KidsCarouselTileViewModel)tile);
					break;
				}
			}
		}

		private void AddFillerTiles()
		{
			try
			{
				// If we are to add filler tiles, then they should always come after a portrait tile.
				// Therefore loop the tile collection, and keeping track of the number of preceding tiles,
				// and add filler tiles if need be.
				var numberOfPortraitsInRow = 0;
				for (int index = 0; index < UnifiedTiles.Count(); index++)
				{
					var item = UnifiedTiles.ElementAt(index);
					var itemIsFillerTile = item.GetType() == typeof(CarouselFillerTileViewModel);
					var precedingTileIsFillerTile = index > 0 && UnifiedTiles.ElementAt(index - 1).GetType() == typeof(CarouselFillerTileViewModel);
					var itemIsLoadingTileView = item.GetType() == typeof(CarouselLoadingTileViewModel);
					var itemIsPortraitTile = item.IsPortraitTile;
					var itemIsLandscapeTile = !itemIsPortraitTile;
					var tilesManyTilesForRow = index > 0 && numberOfPortraitsInRow % 2 != 0;
					var isLastTile = index == UnifiedTiles.Count() - 1;
					var isNextTilePortrait = !isLastTile && UnifiedTiles.ElementAt(index + 1).IsPortraitTile;

					if (!itemIsLoadingTileView)
					{
						if (itemIsFillerTile)
						{
							// Fillers left over from a previous pass are removed when the
							// preceding portrait count is even, or when a portrait follows. The
							// index is stepped back so the tile that moved into this position is
							// still examined.
							if (tilesManyTilesForRow == false || isNextTilePortrait == true)
							{
								_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
								{
									UnifiedTiles.RemoveItem(item);
								});
								--index;
							}
						}
						else if (itemIsPortraitTile)
						{
							numberOfPortraitsInRow++;
						}
						else if (itemIsLandscapeTile)
						{
							// No filler is added before the last tile or directly after an
							// existing filler. The index skips past the inserted filler so the
							// landscape tile is not processed twice.
							if (tilesManyTilesForRow == true && isLastTile == false && precedingTileIsFillerTile == false)
							{
								_mainThreadDispatcher.RequestSynchronousMainThreadAction(() =>
								{
									UnifiedTiles.InsertRange(index, new[] { new CarouselFillerTileViewModel() });
								});
								++index;
							}
							numberOfPortraitsInRow = 0;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void SubscribeToItemCollectionChanges()
		{
			if (Items == null)
			{
				return;
			}

			foreach (var item in _items)
			{
				item.TileCollectionInitialised += Item_TilesCollectionUpdate;
			}
		}

		private void UnsubscribeFromItemCollectionChanges()
		{
			if (Items == null)
			{
				return;
			}

			foreach (var item in _items)
			{
				item.TileCollectionInitialised -= Item_TilesCollectionUpdate;
			}
		}

		private void Item_TilesCollectionUpdate(object sender, EventArgs e)
		{
			_backgroundThreadDispatcher.RequestBackgroundThreadAction(async () => await UpdateTilesCollection());
		}

		private void HandleInvalidatePageBundle(InvalidatePageBundleMessage obj)
		{
			if(obj.ChangeOccured)
			{
				Refresh();
			};
		}

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
			IsVisible = becameVisible;
			base.ViewVisibilityChanged(becameVisible);
        }

		/// <summary>
		/// Calls to this method are removed from non-DEBUG builds, so the action must have no side
		/// effects that are needed.
		/// </summary>
		[Conditional("DEBUG")]
		protected void Log(LogLevel level, Action action)
		{
			if (level <= LogLevel.Info)
			{
				action();
			}
		}

		/// <summary>
		/// While the page is hidden, a refresh is only recorded. The IsVisible setter runs it once
		/// the view becomes visible again. forceRefresh skips the visibility check and is used when
		/// a refresh action is supplied.
		/// </summary>
		private void Refresh(bool forceRefresh = false)
		{
			// Refresh if the Page Bundle is visible or forced to Refresh
			if (IsVisible | forceRefresh)
			{
				//fire off refresh task, if there is one
				_backgroundThreadDispatcher.RequestBackgroundThreadAction(async () =>
				{
					// When a refresh action is set, the page is cleared and rebuilt by that
					// action, and the delegate is told before and after. Otherwise the existing
					// carousels are just merged again.
					if(_refreshTask != null)
					{
						if(WeakDelegate != null)
						{
							WeakDelegate.WillRefresh();
						}

						if (UnifiedTiles.Count > 0 || Items.Count() > 0)
						{
							await ClearSource();
						}

						if(_refreshTask != null)
						{
							await _refreshTask();
						}

						if(WeakDelegate != null)
						{
							WeakDelegate.DidRefresh();
						}
					}
					else
					{
						await UpdateTilesCollection();
					}
				});

				// Reset the flag for pending Refresh
				IsRefreshPending = false;

				return;
			}

			// Set the Refresh Pending Flag when not visible so that
			// Refresh could be automatically triggered when we becomes visible
			if (!IsVisible)
			{
				IsRefreshPending = true;
			}
		}
	}
}
