/*
 * Drives a browsable category tree and keeps a stack of visited nodes, with the node on screen at
 * the top. Initialize loads the toolbar items and the channel manager, then builds a root node
 * from the parameter bundle and pushes it. Each push loads in the background. The load drops the
 * old catalog child, fetches a canvas from a data source chosen for the node, and rebuilds the
 * menu, sort options, header image and breadcrumb title. It then attaches a new catalog child for
 * that canvas. Back navigation pops the stack and reloads the node below it, and a sort change
 * reloads the current node in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Zenvimex.Core.API;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
	/// <summary>
	/// Abstract because subclasses must decide when sort options are shown; the virtual hooks and
	/// configure methods let them change the load steps.
	/// </summary>
	public abstract class CategoryTreeViewModel : PhxToolbarViewModel
	{
        protected readonly IZenvimexAPIService _apiService;
        protected readonly IPlatformProperties _platformProperties; 
        protected readonly IAppCopySetter _copySetter; 

        /// <summary>
        /// Replaced on every load: the old instance is removed as a child and finalized before a
        /// new one is built for the fetched canvas.
        /// </summary>
        protected CategoryTreeCatalogViewModel _catalogViewModel;
        public CategoryTreeCatalogViewModel CatalogViewModel
        {
            get { return _catalogViewModel; }
            set { SetProperty (ref _catalogViewModel, value); }
        }

        protected CategoryTreeType _categoryTreeType = CategoryTreeType.DEFAULT;
        public CategoryTreeType CategoryTreeType {
            get { return _categoryTreeType; }
            set { SetProperty (ref _categoryTreeType, value); }
        }

        /// <summary>
        /// The node shown is at the top and the root is at the bottom. Context reads the top,
        /// HandleBack needs at least two entries, and ConfigureTitlesAsync joins every entry's
        /// title.
        /// </summary>
        protected Stack<CategoryTreeNode> History 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Set at the start of each load so a later sort change can rewrite its Filter and reload
        /// that same node.
        /// </summary>
        protected CategoryTreeNode CurrentNode
        {
            get;
            set;
        }
        /// <summary>
        /// Assigned only while null, so it holds the first node built after construction or after a
        /// tab reset. Its Breadcrumb feeds HistoryTitle and its RootNode id feeds tab navigation.
        /// </summary>
        protected CategoryTreeNode RootNode
        {
            get;
            set;
        }

        /// <summary>
        /// Bundle key the root id is read from; subclasses override it when their bundles use
        /// another key.
        /// </summary>
        protected virtual string RootNodeIdKey { get { return "id"; } }

        protected bool _showSortOptions;
        public bool ShowSortOptions
        {
            get
            {
                return _showSortOptions;
            }
            set
            {
                SetProperty(ref _showSortOptions, value);
            }
        }

        protected ImageInfo _headerImage;
        public ImageInfo HeaderImage
        {
            get
            {
                return _headerImage;
            }
            set
            {
                SetProperty(ref _headerImage, value);
            }
        }

        protected int _selectedSortOptionIndex;
        public int SelectedSortOptionIndex
        {
            get
            {
                return _selectedSortOptionIndex;
            }
            set
            {
                // The comparison is made before SetProperty overwrites the field. A reload then
                // happens only on a real change, which also stops the loop back from
                // ExecuteSelectSortCommand, because it sets the same option again. Example: 0 to 1
                // passes _sortOptions[1] (POPULAR) to the command, while 1 to 1 does nothing.
                bool setNewNode = _selectedSortOptionIndex != value;
                SetProperty(ref _selectedSortOptionIndex, value);

                if (setNewNode)
                {
                    // value must be a valid index into _sortOptions, or the List indexer throws
                    // ArgumentOutOfRangeException.
                    var selection = _sortOptions[value];
                    SelectSortCommand.Execute(selection);
                }
            }
        }

        protected List<Selection<CategorySortOrder>> _sortOptions;
        public List<Selection<CategorySortOrder>> SortOptions
        {
            get
            {
                return _sortOptions;
            }
            set
            {
                SetProperty(ref _sortOptions, value);
            }
        }

        protected Selection<CategorySortOrder> _selectedSortOption;
        public Selection<CategorySortOrder> SelectedSortOption
        {
            get
            {
                return _selectedSortOption;
            }
            set
            {
                SetProperty(ref _selectedSortOption, value);
                // Keeps SelectedSortOptionIndex in step with the chosen option; a null option
                // leaves the index as it was.
                if (_selectedSortOption != null)
                {
                    SelectedSortOptionIndex = _sortOptions.IndexOf(_selectedSortOption);
                }
            }
        }

        private PhxThrottleCommand<Selection<CategorySortOrder>> _selectSortCommand;
        public PhxThrottleCommand<Selection<CategorySortOrder>> SelectSortCommand
        {
            get
            {
                // Built lazily on first read and then reused, so every binding shares one
                // throttled instance.
                return _selectSortCommand = _selectSortCommand ??
                new PhxThrottleCommand<Selection<CategorySortOrder>>((selection) =>
                {
                    ExecuteSelectSortCommand(selection);
                }, 50);
            }
        }

        protected abstract bool ShowSortOptionsForCanvasMenuItem(CanvasMenuItem selectedMenuItem);

        private PhxThrottleCommand<Selection<string>> _selectTabCommand;
        public PhxThrottleCommand<Selection<string>> SelectTabCommand
        {
            get
            {
                return _selectTabCommand = _selectTabCommand ??
                new PhxThrottleCommand<Selection<string>>((selection) =>
                {
                    ExecuteSelectTabCommand(selection);
                }, 500);
            }
        }

        private PhxThrottleCommand<IPhxCatalogItemViewModel> _selectCommand;
        public PhxThrottleCommand<IPhxCatalogItemViewModel> SelectCommand
        {
            get
            {
                return _selectCommand = _selectCommand ??
                new PhxThrottleCommand<IPhxCatalogItemViewModel>((item) =>
                {
                    ExecuteSelectItemCommand(item);
                }, 1000);
            }
        }

        protected CanvasMenuItem SelectedMenuItem { get; set; }
        protected Canvas CurrentCanvas { get; set; }

        protected List<Selection<string>> _menu;
        public List<Selection<string>> Menu
        {
            get
            {
                // When no menu is set, a new empty list is returned on each read, so items added
                // to it are not kept; loops over Menu still work before the first load.
                return _menu == null ? new List<Selection<string>>() : _menu;
            }
            set
            {
                SetProperty(ref _menu, value);
            }
        }

        /// <summary>
        /// Reports the top node's ToString, the root id, filter, title and custom action joined by
        /// colons, or falls back to the base context when history is empty.
        /// </summary>
        public override string Context 
        {
            get 
            {
                if(this.History.Count > 0)
                {
                    return History.Peek().ToString();
                }
                return base.Context;
            }
        }

        protected IChannelManager _channelManager;

        public CategoryTreeViewModel (IZenvimexAPIService apiService, IPlatformProperties platformProperties, IAppCopySetter copySetter)
        {
            this._apiService = apiService;
            this._platformProperties = platformProperties;
            this._copySetter = copySetter;

            // Registers the keys that ConfigureTitlesAsync later reads after refreshing the copy.
            _copySetter.RegisterCopy (ZenvimexAppCopy.COLLECTIONS_BREADCRUMB_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE_DELIMITER);

            History = new Stack<CategoryTreeNode> ();

            // LATEST starts selected. Setting SelectedSortOption to it leaves the index at its
            // default 0, so no sort command fires before any node exists.
            SortOptions = new List<Selection<CategorySortOrder>>() 
            { 
                new Selection<CategorySortOrder>() 
                { 
                    Title = new PhxFormattedText("LATEST"), 
                    Selected = true, 
                    Identifier = CategorySortOrder.LATEST
                },
                new Selection<CategorySortOrder>() 
                { 
                    Title = new PhxFormattedText("POPULAR"), 
                    Selected = false, 
                    Identifier = CategorySortOrder.POPULAR 
                } 
            };
            SelectedSortOption = SortOptions.First();
        }

        private IFormattedText _historyTitle;
        public IFormattedText HistoryTitle {
            get { return _historyTitle; }
            set { SetProperty (ref _historyTitle, value); }
        }

        public async override Task Initialize ()
        {
            // Keeps only the hamburger entries the user is entitled to whose id is BROWSE.
            this.ToolBarMenuItems = (await _apiService.FetchMenuItems (MenuLocation.HAMBURGER))
                .FilterByEntitlements()
                    .Where(arg => arg.MenuItemId == MenuItemIdentifier.BROWSE)
                .ToList();
            
            // The channel manager must be set before the root push below, because the background
            // load reads it in ConfigureHeaderImage.
            var bundle = (IZenvimexSetupBundle)(await _apiService.FetchSetupBundleAsync());
            _channelManager = bundle.ChannelManager;

            InitialiseRootNodeFromBundle(ParameterBundle?.Data);

            await base.Initialize ();
        }

        public override void Update(Dictionary<string, string> properties)
        {
            base.Update(properties);

            // A tab switch empties the history and clears RootNode, so the new bundle becomes both
            // root and the only history entry.
            if (properties.SafeGet("isTab", "").ToBool()) {
                this.History.Clear();
                this.RootNode = null;
            }

            this.InitialiseRootNodeFromBundle(properties);
        }

        protected virtual void InitialiseRootNodeFromBundle(IDictionary<string, string> bundle)
        {
            var rootNode = new CategoryTreeNode ()
            {
                RootNode = bundle.SafeGet (RootNodeIdKey, ""),
                Filter = bundle.SafeGet ("filter", ""),
                ShowAll = bundle.SafeGet ("showAll", "").ToBool (),
                Title = bundle.SafeGet ("title", ""),
                Referrer = bundle.SafeGet ("referrer", string.Empty),
                Breadcrumb = bundle.SafeGet ("breadcrumb", string.Empty),
                CustomAction = WebUtility.UrlDecode(bundle.SafeGet("encodedCustomAction", ""))
            };

            if (this.RootNode == null) {
                this.RootNode = rootNode;
            }

            this.History.Push (rootNode);
            this.PushCategoryTreeNode (rootNode);
        }

        /// <summary>
        /// Fire and forget: the load runs on a thread-pool task and nothing awaits it. A load that
        /// fails leaves LoadingState Errored.
        /// </summary>
        public virtual void PushCategoryTreeNode (CategoryTreeNode node)
        {
            // The local function catches every exception, so a failed load sets Errored instead of
            // faulting a task nobody observes.
            async Task action()
            {
                try { await PushCategoryTreeNodeAsync(node); }
                catch (Exception) { LoadingState = LoadingState.Errored; }
            }
            Task.Run(action);
        }

        protected virtual void BeforePushCategoryTreeNode(CategoryTreeNode node)
        {
            
        }

        /// <summary>
        /// The order matters. The node becomes current, the old catalog is torn down, the canvas is
        /// fetched, menus and sort options are derived from it, and only then is the new catalog
        /// attached and the state set to NO_ERROR. Any throw stops the sequence midway.
        /// </summary>
        protected virtual async Task PushCategoryTreeNodeAsync (CategoryTreeNode node)
        {
            CurrentNode = node;
            NavigationTitle = node.Title;

            // Stays ACTIVATED until the final line; the wrapper in PushCategoryTreeNode turns an
            // exception into Errored.
            LoadingState = LoadingState.ACTIVATED;

            this.AnalyticsEventBuilderWithId("CatchupContentSelection")
                .WithCategoryTreeNode(node)
                .Publish();

            BeforePushCategoryTreeNode (node);

            // Reset while loading and set from the fetched canvas further down.
            CategoryTreeType = CategoryTreeType.DEFAULT;

            // The previous catalog is detached and finalized before the fetch, so the old content
            // does not stay attached during the load.
            if (CatalogViewModel != null)
            {
                this.RemoveChildViewModel(CatalogViewModel);
                await CatalogViewModel.Finalize();
                CatalogViewModel = null;
            }

            // This marks items in the Menu built by the previous load; Menu is replaced a few
            // lines below.
            SelectMenuItem(node.Filter);

            var canvas = await SelectBestDataSourceForNode(node).FetchAsync();
            CurrentCanvas = canvas;

            // The menu item chosen from the canvas decides which converted entry is Selected,
            // whether sort options show, the header image and a missing title.
            SelectedMenuItem = SelectedCanvasMenuItem (canvas, node.Filter);
            Menu = new List<Selection<string>>(
                canvas.Menu.Select(x => ConvertCanvasMenuItem(x, SelectedMenuItem))
            );
            ConfigureSortOptions (SelectedMenuItem);

            // Writes into the node object that sits in History, so the breadcrumb and later back
            // navigation see the filled title.
            if (string.IsNullOrEmpty(node.Title)) {
                node.Title = SelectedMenuItem != null ? SelectedMenuItem.Text : node.Title;
            }

            ConfigureHeaderImage (SelectedMenuItem);

            await ConfigureTitlesAsync (node);

            // SelectedPosition is recorded by ExecuteSelectItemCommand, so returning to a node
            // reselects the tapped tile; without one the item at (0, 0) is marked.
            var selectedPosition = node.SelectedPosition ?? new Tuple<int, int>(0, 0);

            var selectedItem = canvas.ItemAtIndex(selectedPosition);
            if (selectedItem != null)
            {
                selectedItem.Selected = true;
            }

            CategoryTreeType = ZenvimexCatalogUtils.CategoryTreeTypeForCanvas (canvas);

            CatalogViewModel = new CategoryTreeCatalogViewModel (new CanvasDataSource (canvas));
            AddChildViewModel(CatalogViewModel);
            await CatalogViewModel.Initialize();

            this.AnalyticsEventBuilderWithId("CatchupContentLoad")
                .WithCategoryTreeNode(node)
                .Publish();
            LoadingState = LoadingState.NO_ERROR;
        }

        /// <summary>
        /// An absolute URI with scheme "usercatalog" gets a user catalog source, and any other
        /// absolute URI gets a blank canvas. An empty or non-absolute action uses the tree XML
        /// source with the node's root id, filter and showAll flag, plus the selected sort order,
        /// or TITLE when none is selected.
        /// </summary>
        protected virtual IPhxObjectDataSource<Canvas> SelectBestDataSourceForNode (CategoryTreeNode node)
        {
            IPhxObjectDataSource<Canvas> dataSource = null;

            Uri customActionUri;

            if (!string.IsNullOrEmpty (node.CustomAction) && Uri.TryCreate (node.CustomAction, UriKind.Absolute, out customActionUri)) {

                switch (customActionUri.Scheme)
                {
                    case "usercatalog":
                        dataSource = new UserCatalogCanvasDataSource (customActionUri);
                        break;
                    default:
                        dataSource = new CanvasDataSource (Canvas.BlankCanvas ());
                        break;
                }

            } else {
                dataSource = new CategoryTreeXMLDataSource (
                    node.RootNode, node.Filter, node.ShowAll, 
                    (SelectedSortOption != null
                        ? SelectedSortOption.Identifier
                        : CategorySortOrder.TITLE));
            }

            return dataSource;
        }

        /// <summary>
        /// Stack enumeration runs from the top, so Reverse puts the root first. With "Movies"
        /// pushed before "Action", the titles join as "Movies", delimiter, "Action", and that
        /// string goes with the root breadcrumb into the breadcrumb copy.
        /// </summary>
        protected virtual async Task ConfigureTitlesAsync(CategoryTreeNode node)
        {
            await _copySetter.RefreshCopyAsync();
            HistoryTitle = _copySetter.GetCopy(ZenvimexAppCopy.COLLECTIONS_BREADCRUMB_TITLE,
                RootNode.Breadcrumb,
                string.Join(_copySetter.GetCopy(ZenvimexAppCopy.COLLECTIONS_HISTORY_TITLE_DELIMITER).ToString(), 
                            History.Select(arg => arg.Title).Reverse().ToArray()));
        }

        /// <summary>
        /// The null check uses the parameter, but the channel id is read from the SelectedMenuItem
        /// property; in PushCategoryTreeNodeAsync both are the same object. A missing id or an
        /// unknown channel sets the image to null.
        /// </summary>
        protected virtual void ConfigureHeaderImage(CanvasMenuItem selectedMenuItem)
        {
            if (selectedMenuItem != null && !string.IsNullOrEmpty(SelectedMenuItem.ChannelId))
            {
                var channel = _channelManager.GetChannelWithChannelId(SelectedMenuItem.ChannelId);
                if (channel != null)
                {
                    HeaderImage = channel.LargeImage;
                }
                else
                {
                    HeaderImage = null;
                }
            }
            else
            {
                HeaderImage = null;
            }
        }

        /// <summary>
        /// The subclass decides visibility, and each option's Selected flag is set to match
        /// SelectedSortOption by identifier; with no menu item the options are hidden.
        /// </summary>
        protected virtual void ConfigureSortOptions(CanvasMenuItem selectedMenuItem)
        {
            if (selectedMenuItem != null)
            {
                ShowSortOptions = ShowSortOptionsForCanvasMenuItem(selectedMenuItem);

                foreach(var sortOption in SortOptions) 
                {
                    sortOption.Selected = SelectedSortOption.Identifier == sortOption.Identifier;
                }
            }
            else
            {
                ShowSortOptions = false;
            }
        }

        /// <summary>
        /// Tries an exact Data match among top-level items, then a match at any depth, then the
        /// first item. It returns null only when the canvas menu is empty.
        /// </summary>
        protected virtual CanvasMenuItem SelectedCanvasMenuItem(Canvas canvas, String filter)
        {
            CanvasMenuItem selectedCanvasMenuItem = null;

            if (!string.IsNullOrEmpty(filter))
            {
                // Check for direct matches
                selectedCanvasMenuItem = canvas.Menu.FirstOrDefault(arg => arg.Data == filter);

                if (selectedCanvasMenuItem == null)
                {
                    // If we didn't get an direct match at the first level down, traverse to find
                    // a match from the children
                    selectedCanvasMenuItem = canvas.Menu.Traverse(arg => arg.SubMenu).FirstOrDefault(arg => arg.Data == filter);
                }
            }

            // If we didn't get an explicit match, select the first item
            if (selectedCanvasMenuItem == null)
            {
                selectedCanvasMenuItem = canvas.Menu.FirstOrDefault();
            }

            return selectedCanvasMenuItem;
        }

        /// <summary>
        /// Recurses through submenus and drops hidden children at each level; the item passed in is
        /// converted even if hidden. Selection uses reference equality with the chosen item, and
        /// sub-option selection is shown only on phones when at least one visible child exists.
        /// </summary>
        protected virtual Selection<string> ConvertCanvasMenuItem(CanvasMenuItem menuItem, CanvasMenuItem selectedMenuItem)
        {
            var subMenu = menuItem.SubMenu
                .Where(x => !x.Hidden)
                .Select(x => ConvertCanvasMenuItem(x, selectedMenuItem)).ToList();
            return new Selection<string>
            {
                Title = new PhxFormattedText(menuItem.Text),
                Selected =(menuItem == selectedMenuItem),
                Identifier = menuItem.Data,
                SubOptions = subMenu,
                ShowSuboptionSelection = _platformProperties.DeviceFormFactor == FormFactor.PHONE && subMenu.Count() > 0
            };
        }

        /// <summary>
        /// Checks only two levels. A second-level match leaves every top-level item unselected, and
        /// when nothing matches the first top-level item is selected.
        /// </summary>
        protected virtual void SelectMenuItem(string filter)
        {
            // Select the menu item based on the filter value, start at the top level
            var hasSelected = false;
            foreach(var menuItem in Menu) 
            {
                menuItem.Selected = (menuItem.Identifier == filter);
                hasSelected = hasSelected || menuItem.Selected;
            }

            // Traverse the next level down
            if (!hasSelected)
            {
                foreach(var menuItem in Menu) 
                {
                    foreach(var subMenuItem in menuItem.SubOptions)
                    {
                        subMenuItem.Selected = (subMenuItem.Identifier == filter);
                        hasSelected = hasSelected || subMenuItem.Selected;
                    }
                }
            }

            // If we didn't select an item, assume the first one
            if (Menu.Count > 0 && !hasSelected)
            {
                Menu.First().Selected = true;
            }
        }

        /// <summary>
        /// Adds a history level without starting a load; the caller must push the node for it to be
        /// shown.
        /// </summary>
        protected void AddNode (CategoryTreeNode node)
        {
            this.History.Push (node);
        }

        protected void PopNode ()
        {
            this.History.Pop ();
        }

        /// <summary>
        /// With history [root, A], back pops A, reloads root and returns true; the next back finds
        /// one entry and returns false, so outer navigation handles it.
        /// </summary>
        public async override Task<bool> HandleBack ()
        {
            if (History.Count > 1) {
                var oldNode = this.History.Pop ();
                var nextNode = this.History.Peek ();

                // Runs before the reload starts, while fromNode is already off the stack.
                this.WillNavigateBack (oldNode, nextNode);

                this.PushCategoryTreeNode (nextNode);
                return await Task.FromResult(true);
            }

            return await Task.FromResult(false);
        }

        protected virtual void WillNavigateBack(CategoryTreeNode fromNode, CategoryTreeNode toNode)
        {
            
        }

        /// <summary>
        /// Reloads the current node in place without adding history. The new sort order takes
        /// effect through SelectBestDataSourceForNode, and the filter is kept from the menu item
        /// shown.
        /// </summary>
        protected virtual void ExecuteSelectSortCommand(Selection<CategorySortOrder> selection)
        {
            SelectedSortOption = selection;

            CurrentNode.Filter = SelectedMenuItem != null ? SelectedMenuItem.Data : "";
            
            PushCategoryTreeNode(CurrentNode);
        }

        /// <summary>
        /// Navigates to a new anytime route rather than loading in place; an empty root id is sent
        /// as the literal "(null)".
        /// </summary>
        protected virtual void ExecuteSelectTabCommand(Selection<string> selection)
        {
            var rootId = RootNode.RootNode;
            if (string.IsNullOrEmpty(rootId))
            {
                rootId = "(null)";
            }

            var newUri = $"anytime?id={rootId}&filter={selection.Identifier}&title={selection.Title}";

            NavigationService.NavigateToAsync(newUri);
        }

        /// <summary>
        /// Stores the tapped asset's canvas position on the top node before navigating, so a return
        /// to this node reselects that tile.
        /// </summary>
        protected virtual void ExecuteSelectItemCommand(IPhxCatalogItemViewModel item)
        {
            if (History != null && History.Count > 0)
            {
                History.Peek().SelectedPosition = CurrentCanvas.IndexOf(item.Asset as AssetBase);
            }

            this.NavigationService.NavigateToAsync(
                Mvx.Resolve<ITileNavigationFactory>().WithAsset(item.Asset as AssetBase).ToString());
        }
	}

    /// <summary>
    /// One step in the tree: it identifies the content to fetch, the title for the breadcrumb and
    /// the tile position to reselect on return.
    /// </summary>
    public class CategoryTreeNode
    {
        public string RootNode { get; set; }
        public string Filter { get; set; }
        public CategorySortOrder SortOrder { get; set; }
        public bool ShowAll { get; set; }
        public string Title { get; set; }
        public Tuple<int,int> SelectedPosition { get; set; }
        public string CustomAction { get; set; }
        public string Referrer { get; set; }
        public string Breadcrumb { get; set; }

        /// <summary>
        /// Used as the view model's Context, so two nodes with equal root, filter, title and action
        /// report the same context.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}:{3}", this.RootNode, this.Filter, this.Title, this.CustomAction);
        }
    }
}
