/*
 * Drives a browsable collection screen backed by a menu tree, keeping a stack of history nodes
 * (root, filter, show-all flag, title, saved tile position) whose top describes the page on
 * screen. Init(rootNodeId, ...) and Update push a node and then call PushContentPage, which loads
 * the tree in the background, sets the header image and sort options, fills the content and builds
 * the breadcrumb title from all node titles. HandleBack pops a node and reloads the one beneath it
 * at its saved position. Selecting an item opens a new collection, opens a synopsis, or reloads
 * the page in place.
 */
using Cirrious.MvvmCross.ViewModels;
using Zenvimex.API;
using Zenvimex.Core;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenvimex.Core.API;
using Cirrious.CrossCore;

namespace Zenvimex.Go.Core
{
    public class CollectionViewModel : BasePageRenderingModel
    {
        private string title;
        private ImageInfo headerImage;
        private bool showHeaderImage;
        private MvxCommand<Selection<CategorySortOrder>> selectSortCommand;
        private MvxCommand<CarouselTileViewModel> selectCommand;

        /// <summary>
        /// Breadcrumb text that PushContentPage rebuilds after each load from the titles of every
        /// history node.
        /// </summary>
        private IFormattedText _historyTitle;
        public IFormattedText HistoryTitle
        {
            get { return _historyTitle; }
            set 
            { 
                _historyTitle = value;
                RaisePropertyChanged(() => HistoryTitle);
            }
        }

        /// <summary>
        /// Watches the current PageVM's SelectedContentItem; PushContentPage replaces it on each
        /// load and Cleanup disposes it.
        /// </summary>
        MvxPropertyChangedListener _pageListener { get; set; }
        /// <summary>
        /// The top node is the page on screen. HandleBack never pops the last node, so the entry
        /// page stays at the bottom.
        /// </summary>
        Stack<AnytimeHistoryNode> History { get; set; }
        private IAppCopySetter _copySetter;

        /// <summary>
        /// The two copy keys registered here are the ones PushContentPage reads through GetCopy to
        /// build HistoryTitle.
        /// </summary>
        public CollectionViewModel(IZenvimexAPIFactory api, INavigationService navigationService, IPlatformProperties platformProperties, IZenvimexAPIService apiService, IAppCopySetter copySetter)
            : base(api, navigationService, platformProperties, apiService)
        {
            _copySetter = copySetter;
            _copySetter.RegisterCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE_DELIMITER);
            History = new Stack<AnytimeHistoryNode>();
        }

        /// <summary>
        /// Runs in the background and is not awaited. From the Anytime menu it keeps only entitled
        /// items whose id is Search, and those become the toolbar items.
        /// </summary>
        public void Init()
        {
            Task.Run(async () =>
            {
                var unfilteredMenu = await this._apiService.FetchMenuItems(MenuLocation.Anytime);

                var menu = unfilteredMenu.FilterByEntitlements().Where(arg => arg.MenuItemId == MenuItemIdentifier.Search).ToList();

                this.ToolBarMenuItems = menu;
            });
        }

        protected void AddNode(AnytimeHistoryNode node)
        {
            History.Push(node);
        }
        /// <summary>
        /// Stack.Pop throws InvalidOperationException when History is empty.
        /// </summary>
        protected void PopNode()
        {
            History.Pop();
        }

        /// <summary>
        /// RootNodeId, currentFilter and currentShowAll hold the last requested page, so that a
        /// sort change can reload the same page.
        /// </summary>
        string RootNodeId { get; set; }

        string currentFilter
        {
            get;
            set;
        }

        bool currentShowAll
        {
            get;
            set;
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;

                ShowTitle = !String.IsNullOrEmpty(value);

                RaisePropertyChanged(() => Title);
            }
        }

        public ImageInfo HeaderImage
        {
            get { return headerImage; }
            set
            {
                headerImage = value;

                // Short-circuiting means value.ImageUrl is read only for a non-null image. A null
                // image, or one with an empty URL, hides the header.
                ShowHeaderImage = headerImage != null && !String.IsNullOrEmpty(value.ImageUrl);

                RaisePropertyChanged(() => HeaderImage);
            }
        }

        public Boolean ShowTitle { get; set; }
        public Boolean ShowHeaderImage { 
            get { return showHeaderImage; }
            set 
            {
                showHeaderImage = value;
                RaisePropertyChanged(() => ShowHeaderImage);
            } 
        }

        public MvxCommand<Selection<CategorySortOrder>> SelectSortCommand
        {
            get
            {
                // The command is created on first access and then reused.
                if (selectSortCommand == null)
                    selectSortCommand = new MvxCommand<Selection<CategorySortOrder>>(selection =>
                        {
                            // The page is reloaded with its current root, filter and show-all
                            // flag. No history node is pushed, so changing the sort does not add a
                            // Back step.
                            SelectedSortOption = selection;
                            PushContentPage(RootNodeId, currentFilter, currentShowAll);
                        });

                return selectSortCommand;
            }
        }

        public MvxCommand<CarouselTileViewModel> SelectCommand
        {
            get
            {
                if (selectCommand == null)
                    selectCommand = new MvxCommand<CarouselTileViewModel>(tile =>
                        {
                            // The tile's index is stored on the top history node before navigating
                            // away, so Back can restore the position later.
                            OnTileSelected(tile);

                            this._navigationService.NavigateTo(Mvx.Resolve<ISynopsisNavigationFactory>()
                                .WithAsset(tile.Asset)
                                .ToString());
                        });

                return selectCommand;
            }
        }
                
        /// <summary>
        /// A null or empty root is stored in the node as "", but PushContentPage receives the raw
        /// rootNodeId.
        /// </summary>
        public void Init(string rootNodeId, string filter, string title, Boolean showAll = false)
        {
            this.Title = title;
            History.Push(new AnytimeHistoryNode()
            {
                RootNode = String.IsNullOrEmpty(rootNodeId) ? "" : rootNodeId,
                Filter = filter,
                ShowAll = showAll,
                Title = title
            });
            PushContentPage(rootNodeId, filter, showAll);
        }

        /// <summary>
        /// Acts only when a "filter" key is present. A missing title becomes "", a missing showAll
        /// becomes false and a missing rootNodeId becomes "".
        /// </summary>
        public override void Update(Dictionary<string, string> properties)
        {
            base.Update(properties);

            if (properties.ContainsKey("filter"))
            {
                if (properties.ContainsKey("title"))
                {
                    this.Title = properties["title"];
                }
                else { this.Title = ""; }
                Boolean showAll = false;
                if (properties.ContainsKey("showAll"))
                {
                    // Boolean.Parse accepts "true" or "false" in any letter case and throws
                    // FormatException for any other value.
                    showAll = Boolean.Parse(properties["showAll"]);
                }
                var rootNodeId = properties.ContainsKey("rootNodeId") ? properties["rootNodeId"] : "";
                var filter = properties["filter"];
                History.Push(new AnytimeHistoryNode()
                {
                    RootNode = rootNodeId,
                    Filter = filter,
                    ShowAll = showAll,
                    Title = Title
                });
                PushContentPage(rootNodeId, filter, showAll);
            }
        }

        /// <summary>
        /// Stores the tile's index, as reported by PageVM.IndexOf, on the top history node. Nothing
        /// is recorded when PageVM is null or History is empty.
        /// </summary>
        protected virtual void OnTileSelected(CarouselTileViewModel tile)
        {
            if (PageVM != null && History != null && History.Count > 0)
                History.Peek().SelectedPosition = PageVM.IndexOf(tile);
        }

        /// <summary>
        /// With a stack of [A, B], B is popped and A is reloaded with its own title and saved tile
        /// position, and true is returned. With only [A] left, false is returned, so the back press
        /// is handled elsewhere.
        /// </summary>
        public async override Task<bool> HandleBack()
        {
            if (History.Count > 1)
            {
                History.Pop();
                var node = History.Peek();
                this.Title = node.Title ?? "";
                PushContentPage(node.RootNode, node.Filter, node.ShowAll, node.SelectedPosition);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The first call builds two options, Latest and Popular. Latest starts selected when no
        /// sort has been chosen yet. Later calls only re-sync each option's Selected flag with
        /// SelectedSortOption. Sort options are shown only on tablets and only for sortable tree
        /// items.
        /// </summary>
        private void ConfigureSortOptions(TreeMenuItem selectedTreeItem, string filter)
        {
            if (SortOptions == null)
            {
                SortOptions = new List<Selection<CategorySortOrder>> 
                { 
                    new Selection<CategorySortOrder>
                    { 
                        Title = new PhxFormattedText("LATEST", false),
                        Selected = SelectedSortOption != null ? SelectedSortOption.Identifier == CategorySortOrder.Latest : true,
                        Identifier = CategorySortOrder.Latest,
                        ShowSuboptionSelection = false,
                        SubOptions = new List<Selection<CategorySortOrder>>()
                    },
                    new Selection<CategorySortOrder>
                    { 
                        Title = new PhxFormattedText("POPULAR", false),
                        Selected = SelectedSortOption != null ? SelectedSortOption.Identifier == CategorySortOrder.Popular : false,
                        Identifier = CategorySortOrder.Popular,
                        ShowSuboptionSelection = false,
                        SubOptions = new List<Selection<CategorySortOrder>>()
                    }
                };
            }
            else
            {
                foreach (var option in SortOptions)
                {
                    option.Selected = SelectedSortOption != null ? SelectedSortOption.Identifier == option.Identifier : false;
                }
            }

            ShowSortOptions = selectedTreeItem.IsSortable && this._platformProperties.DeviceFormFactor == FormFactor.Tablet;
            // With no prior choice the first option, Latest, becomes the selected sort.
            SelectedSortOption = SelectedSortOption ?? SortOptions.First();
        }

        /// <summary>
        /// Does not push a history node, but it reads the top node through History.Peek. The
        /// selected position defaults to (0, 0).
        /// </summary>
        public void PushContentPage(String rootId, String filter, Boolean showAll = false, Tuple<int, int> selectedPosition = null)
        {
            // Loading runs on a background task, so callers return before Menu, content or history
            // title are updated; a load that fails leaves LoadState Errored.
            Task.Run(async () =>
            {
                // The sort options and header image are hidden first, so the previous page's
                // values are not shown while the new page loads.
                ShowSortOptions = false;
                ShowHeaderImage = false;
                LoadState = LoadingState.Loading;

                this.currentFilter = filter;
                this.RootNodeId = rootId;
                this.currentShowAll = showAll;

                // On an empty History, Peek throws. The task then faults and the continuation sets
                // LoadState to Errored.
                this.AnalyticsEventBuilderWithId("CatchupContentSelection").WithAnytimeNode(this.History.Peek()).Publish();

                var response = await RequestDataFromNetwork(this.RootNodeId, filter, showAll).GetAsync();

                var values = await response.ToZenvimexAPITreeResponse();

                Menu = values.Menu;

                // Searches the whole tree for the first item whose Filter equals the requested
                // filter. If none matches, the header and sort options keep the hidden values set
                // above.
                var treeItem = Menu.Traverse(x => x.SubItems).FirstOrDefault(x => x.Filter == filter);

                if (treeItem != null)
                {
                    ShowHeaderImage = !String.IsNullOrEmpty(treeItem.ChannelId);
                    // The header shows the channel's large image when the tree item has a
                    // ChannelId. The HeaderImage setter then recomputes ShowHeaderImage from the
                    // image URL.
                    HeaderImage = ShowHeaderImage ? _channelManager.GetChannelWithChannelId(treeItem.ChannelId).LargeImage : null;
                    ConfigureSortOptions(treeItem, filter);
                }

                if (selectedPosition == null)
                    selectedPosition = new Tuple<int, int>(0, 0);

                SetContent(ref values, selectedPosition);

                await _copySetter.RefreshCopyAsync();
                // A Stack enumerates from the top down, so Reverse puts the titles oldest first.
                // Pushing "Movies" and then "Drama" joins them as "Movies", delimiter, "Drama".
                HistoryTitle = _copySetter.GetCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE, 
                    String.Join(_copySetter.GetCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE_DELIMITER).ToString(), 
                    History.Select(arg => arg.Title).Reverse().ToArray()));

                // Need to unregister the listeners on PageVM (via _pageListener) as otherwise we don't .Dispose() the listener registered to PageVM
                if (_pageListener != null)
                {
                    _pageListener.Clear();
                    _pageListener.Dispose();
                    _pageListener = null;
                }
                // The new listener is attached to whatever PageVM holds after SetContent.
                _pageListener = new MvxPropertyChangedListener(this.PageVM);
                _pageListener.Listen(() => PageVM.SelectedContentItem, HandlePageSelectedItem);

                // LoadState becomes Loaded only after every earlier step succeeds. Any exception
                // before this point leads to Errored through the continuation.
                LoadState = LoadingState.Loaded;

                var node = History.Peek();
                this.AnalyticsEventBuilderWithId("CatchupContentLoad").WithAnytimeNode(node).Publish();
            }).ContinueWith(load => LoadState = LoadingState.Errored, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Handles three cases: on a tablet a branch item opens a new collection, a brand item
        /// opens its synopsis, and any other item reloads this page.
        /// </summary>
        private void HandlePageSelectedItem()
        {
            var content = this.pageVM.SelectedContentItem;

            // Replace a branch item with a collection
            if (_platformProperties.DeviceFormFactor == FormFactor.Tablet && content.RenderMode == ContentItemRenderMode.Branch)
            {
                // The title stays "" when no tree item has a matching filter.
                var title = "";

                var filter = content.Data;
                var menuItem = Menu.Traverse(x => x.SubItems).FirstOrDefault(x => x.Filter == filter);
                if (menuItem != null)
                {
                    title = menuItem.Text;
                }
                // The new collection always requests showAll=True and keeps the current root.
                NavigationService.NavigateTo(String.Format("collection?rootNodeId={0}&filter={1}&title={2}&showAll={3}",
                                                            this.RootNodeId, pageVM.SelectedContentItem.Data, title, true.ToString()));                
            }

            // If a brand tile was selected open its synopsis
            else if (content.RenderMode == ContentItemRenderMode.Brand)
            {
                // The brand's Data is used as the synopsis id.
                NavigationService.NavigateTo(Mvx.Resolve<ISynopsisNavigationFactory>()
                    .WithId(content.Data)
                    .ToString());
            }
            else
            {
                // Reloads with the item's Data as the filter and showAll false. No node is pushed,
                // so the top node still describes the page as it was before this reload.
                this.PushContentPage(this.RootNodeId, pageVM.SelectedContentItem.Data);
            }
        }

        /// <summary>
        /// The page listener is disposed before base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            if (_pageListener != null)
            {
                _pageListener.Clear();
                _pageListener.Dispose();
                _pageListener = null;
            }

            base.Cleanup();
        }

    }
}
