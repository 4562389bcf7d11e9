/*
 * Drives the app's navigation menus. It holds separate item lists for the main, anchored main,
 * toolbar, overflow and anchored overflow locations, and tracks the selected item in each. The
 * lists are fetched from the API and filtered by authentication, with the toolbar also filtered by
 * entitlements. They are loaded on Initialize and reloaded whenever the authentication state
 * changes. Selection changes come from two paths: LoadItemCommand runs a navigation flow and
 * updates selection only when it succeeds, and navigation messages are matched to main menu items
 * by deep link path. Header and toolbar properties are derived from the current main menu item.
 * Finalize releases the messenger subscription and the auth listener.
 */
using Zenvimex.API;
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using OBSAFEN;

namespace Zenvimex.Core
{
    public class MenuViewModel : PhxViewModel
    {
        private readonly IZenvimexAPIService _zenvimexAPIService;
        private readonly IZenvimexAuthenticationSession _authSession;
        /// <summary>
        /// Watches IsAuthenticated on the session so the menus reload after login or logout; it is
        /// cleared and disposed in Finalize.
        /// </summary>
        private MvxPropertyChangedListener _authListener;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Holds the PhxNavigationMessage subscription from construction until Finalize disposes
        /// it.
        /// </summary>
        private MvxSubscriptionToken _navigationMessagesToken { get; set; }

        /// <summary>
        /// One current item per menu location, passed by ref to SimpleSelectItem so each location
        /// keeps its own selection.
        /// </summary>
        private MenuItem _currentMainMenuItem;
        private MenuItem _currentAnchoredMenuItem;
        private MenuItem _currentOverflowMenuItem;
        private MenuItem _currentAnchoredOverflowMenuItem;
        private MenuItem _currentToolBarMenuItem;
        /// <summary>
        /// Receives main menu items with the CustomModal style instead of _currentMainMenuItem, so
        /// opening a modal leaves the header and main selection unchanged.
        /// </summary>
        private MenuItem _currentModalMenuItem;

        #region Properties

        private ObservableCollection<MenuItem> _mainMenuItems;
        public ObservableCollection<MenuItem> MainMenuItems
        {
            // Created lazily, so bindings never see null before the first load; the load then
            // swaps in a new collection through the setter, which raises the change.
            get
            {
                if (_mainMenuItems == null)
                {
                    _mainMenuItems = new ObservableCollection<MenuItem>();
                }

                return _mainMenuItems;
            }
            private set
            {
                _mainMenuItems = value;
                RaisePropertyChanged(() => MainMenuItems);
            }
        }

        private ObservableCollection<MenuItem> _anchoredMainMenuItems;
        public ObservableCollection<MenuItem> AnchoredMainMenuItems
        {
            get
            {
                if (_anchoredMainMenuItems == null)
                {
                    _anchoredMainMenuItems = new ObservableCollection<MenuItem>();
                }

                return _anchoredMainMenuItems;
            }
            private set
            {
                _anchoredMainMenuItems = value;
                RaisePropertyChanged(() => AnchoredMainMenuItems);
            }
        }

        private ObservableCollection<MenuItem> _overflowMenuItems;
        public ObservableCollection<MenuItem> OverflowMenuItems
        {
            get
            {
                if (_overflowMenuItems == null)
                {
                    _overflowMenuItems = new ObservableCollection<MenuItem>();
                }

                return _overflowMenuItems;
            }
            private set
            {
                _overflowMenuItems = value;
                RaisePropertyChanged(() => OverflowMenuItems);
            }
        }

        private ObservableCollection<MenuItem> _anchoredOverflowMenuItems;
        public ObservableCollection<MenuItem> AnchoredOverflowMenuItems
        {
            get
            {
                if (_anchoredOverflowMenuItems == null)
                {
                    _anchoredOverflowMenuItems = new ObservableCollection<MenuItem>();
                }

                return _anchoredOverflowMenuItems;
            }
            private set
            {
                _anchoredOverflowMenuItems = value;
                RaisePropertyChanged(() => AnchoredOverflowMenuItems);
            }
        }

        private ObservableCollection<MenuItem> _toolBarMenuItems;
        public ObservableCollection<MenuItem> ToolBarMenuItems
        {
            get
            {
                if(_toolBarMenuItems == null)
                {
                    _toolBarMenuItems = new ObservableCollection<MenuItem>();
                }

                return _toolBarMenuItems;
            }
            set
            {
                _toolBarMenuItems = value;
                RaisePropertyChanged(() => ToolBarMenuItems);
            }
        }

        private bool drawerVisible;
        public bool DrawerVisible
        {
            get
            {
                return drawerVisible;
            }
            set
            {
                drawerVisible = value;
                RaisePropertyChanged(() => DrawerVisible);
            }
        }

        /// <summary>
        /// Header properties read the current main item and return defaults when none is selected.
        /// They raise no change themselves; selection code raises HeaderDisplayMode after each
        /// change.
        /// </summary>
        public string CurrentHeaderText
        {
            get
            {
                if(_currentMainMenuItem != null)
                {
                    return _currentMainMenuItem.Text;
                }

                return null;
            }
        }

        public string CurrentHeaderImage
        {
            get
            {
                if (_currentMainMenuItem != null)
                {
                    return _currentMainMenuItem.HeaderImage;
                }

                return null;
            }
        }

        public HeaderDisplayMode HeaderDisplayMode
        {
            get
            {
                if (_currentMainMenuItem != null)
                {
                    return _currentMainMenuItem.HeaderDisplayMode;
                }

                return HeaderDisplayMode.Hidden;
            }
        }

        public List<MenuItemIdentifier> CurrentSupportedToolbarItems
        {
            get
            {
                if (_currentMainMenuItem != null)
                {
                    return _currentMainMenuItem.SupportedToolbarItems;
                }

                // With no main item selected, only the anchored menu item is reported as
                // supported.
                return new List<MenuItemIdentifier> { MenuItemIdentifier.AnchoredMenuItem };
            }
        }

        /// <summary>
        /// Uses the ToolBarMenuItems property, which is never null; the list is filled by LoadMenuItemsAsync, which runs on
        /// Initialize.
        /// </summary>
        public List<MenuItem> CurrentSupportedToolbarMenuItems
        {
            get
            {
                if (_currentMainMenuItem != null)
                {
                    // Keeps toolbar items whose id is in the main item's supported list, in
                    // toolbar order; for example, toolbar ids A, B, C with supported [C, A] give
                    // items A then C.
                    return ToolBarMenuItems.Where(arg => _currentMainMenuItem.SupportedToolbarItems.Contains(arg.MenuItemId)).ToList();
                }

                return new List<MenuItem>();
            }
        }

        #endregion

        #region Commands

        private PhxThrottleCommand<MenuItem> _loadItemCommand;
        public PhxThrottleCommand<MenuItem> LoadItemCommand
        {
            get
            {
                if(_loadItemCommand == null)
                {
                    // Built once on first access, wrapping LoadItem with a throttle value of 1000.
                    _loadItemCommand = new PhxThrottleCommand<MenuItem>(LoadItem, 1000);
                }

                return _loadItemCommand;
            }
        }

        #endregion

        #region Methods

        private readonly IPhxBehaviours _behaviours;
        private MenuItem _previousSelectedItem;

        public MenuViewModel(IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession, IMvxMessenger messenger)
        {
            _zenvimexAPIService = apiService;
            _authSession = authSession;
            _authListener = new MvxPropertyChangedListener(_authSession);
            // Any change to IsAuthenticated reloads every menu list so the auth filtering matches
            // the new state.
            _authListener.Listen(() => _authSession.IsAuthenticated, HandleAuthChanged);
            _behaviours = Mvx.Resolve<IPhxBehaviours>();
            _messenger = messenger;
            if (_navigationMessagesToken == null)
            {
                _navigationMessagesToken = _messenger.Subscribe<PhxNavigationMessage>(HandleNavigationMessage);
            }
        }

        /// <summary>
        /// Removes every slash, then keeps the text before the first '?'; for example,
        /// "/home/news?id=5" becomes "homenews". A null path gives null.
        /// </summary>
        private string BasicPathFromNavigationPath(string path)
        {
            var result = (string)null;

            if (path != null)
            {
                result = path.Replace("/", "").Split('?')[0];
            }

            return result;
        }

        /// <summary>
        /// Matching is a substring test against each item's DeepLinkPath, and the first match in
        /// MainMenuItems order wins. For example, a target of "/news?id=3" is first looked for as a
        /// whole, then as "news". Only the main menu is searched.
        /// </summary>
        private void HandleNavigationMessage(PhxNavigationMessage message)
        {
            //Retry 1 - check to see if the target directly matches any deep link paths
            var matches = MainMenuItems.Where(x => !String.IsNullOrEmpty(x.DeepLinkPath) && x.DeepLinkPath.Contains(message.Target)).ToList();

            //Retry 2 - check to see if the target BASIC path (part before parameters) matches any Deep Link paths.
            if (matches.Count == 0)
            {
                var basicTarget = BasicPathFromNavigationPath(message.Target);
                matches = MainMenuItems.Where(x => !String.IsNullOrEmpty(x.DeepLinkPath) && x.DeepLinkPath.Contains(basicTarget)).ToList();
            }

            var item = matches.FirstOrDefault();

            if (item != null)
            {
                if (item.PresentationStyle != MenuPresentationStyle.CustomModal)
                {
                    // A non-modal match becomes the selected main item and closes the drawer, the
                    // same as a successful menu tap.
                    SimpleSelectItem(ref _currentMainMenuItem, item, MenuLocation.MainMenu);
                    DrawerVisible = false;
                    RaisePropertyChanged(() => HeaderDisplayMode);
                }
                else if (item.PresentationStyle == MenuPresentationStyle.CustomModal)
                {
                    _currentModalMenuItem = item;
                    DrawerVisible = false;
                    RaisePropertyChanged(() => HeaderDisplayMode);
                }
            }
        }

        public override Task Initialize()
        {
            // LoadMenuItemsAsync is fire-and-forget, so Initialize can complete while the menus
            // are still empty.
            LoadMenuItemsAsync();
            return base.Initialize();
        }

        public async virtual void LoadMenuItemsAsync()
        {
            // The five fetches run one after another on a background task, and each assignment
            // raises its own property change as it lands.
            PhxTask.RunOnBackground(async () =>
            {
                MainMenuItems = await _zenvimexAPIService.FetchMenuItems(MenuLocation.MainMenu).FilterByAuthAsync();
                AnchoredMainMenuItems = await _zenvimexAPIService.FetchMenuItems(MenuLocation.AnchoredMainMenu).FilterByAuthAsync();
                ToolBarMenuItems = await _zenvimexAPIService.FetchMenuItems(MenuLocation.ToolBar).FilterByAuthAsync().FilterByEntitlementsAsync();
                OverflowMenuItems = await _zenvimexAPIService.FetchMenuItems(MenuLocation.OverflowMenu).FilterByAuthAsync();
                AnchoredOverflowMenuItems = await _zenvimexAPIService.FetchMenuItems(MenuLocation.AnchoredOverflowMenu).FilterByAuthAsync();

                //Try to retain selection if a menu item was previously selected
                if(_currentMainMenuItem != null)
                {
                    //Clear the selection of any item that says it is selected
                    var oldSelection = MainMenuItems.FirstOrDefault(x => x.Selected == true);
                    if(oldSelection != null)
                    {
                        oldSelection.Selected = false;
                    }

                    _currentMainMenuItem = MainMenuItems.FirstOrDefault(x => x.AccessibilityId == _currentMainMenuItem.AccessibilityId);

                    if(_currentMainMenuItem != null)
                    {
                        _currentMainMenuItem.Selected = true;
                    }
                }
                //Retain no selection if current item was previously unselected.
                else
                {
                    // With no prior selection, whichever fetched item already arrives marked
                    // Selected, if any, becomes current.
                    _currentMainMenuItem = MainMenuItems.FirstOrDefault(x => x.Selected == true);
                }

                // Raised after the selection is settled, because the header depends on the current
                // main item.
                RaisePropertyChanged(() => HeaderDisplayMode);
            });
        }

        public override async Task Finalize()
        {
            // Each resource is nulled after disposal, so a second Finalize call skips it.
            if (_navigationMessagesToken != null)
            {
                _navigationMessagesToken.Dispose();
                _navigationMessagesToken = null;
            }

            if (_authListener != null)
            {
                _authListener.Clear();
                _authListener.Dispose();
                _authListener = null;
            }

            await base.Finalize();
        }

        private void HandleAuthChanged()
        {
            LoadMenuItemsAsync();
        }

        /// <summary>
        /// Selection is not changed up front; it is updated only in the post-navigation action, and
        /// only when navigation succeeds.
        /// </summary>
        private void LoadItem(MenuItem item)
        {
            var flowFactory = Mvx.Resolve<IFlowFactory>();
            var flowWorker = flowFactory.ResolveFlowWorker<INavigationTransactionFlowWorker>();

            //Construct our pre. post and during navigation logic.
            flowWorker.WithPreNavigationAction(() => { });
            flowWorker.WithNavigationPath(item.DeepLinkPath);
            // Each location updates its own current item; main menu items go through
            // SelectMainItem so that CustomModal items are tracked separately.
            flowWorker.WithPostNavigationAction((success) =>
            {
                if (success)
                {
                    switch (item.MenuLocation)
                    {
                        case MenuLocation.AnchoredMainMenu:
                            SimpleSelectItem(ref _currentAnchoredMenuItem, item, MenuLocation.AnchoredMainMenu);
                            break;
                        case MenuLocation.MainMenu:
                            SelectMainItem(item);
                            break;
                        case MenuLocation.OverflowMenu:
                            SimpleSelectItem(ref _currentOverflowMenuItem, item, MenuLocation.OverflowMenu);
                            break;
                        case MenuLocation.AnchoredOverflowMenu:
                            SimpleSelectItem(ref _currentAnchoredOverflowMenuItem, item, MenuLocation.AnchoredOverflowMenu);
                            break;
                        case MenuLocation.ToolBar:
                            SimpleSelectItem(ref _currentToolBarMenuItem, item, MenuLocation.ToolBar);
                            break;
                    }
                    DrawerVisible = false;
                    RaisePropertyChanged(() => HeaderDisplayMode);
                }
            });

            // Runs the flow off the calling thread, so the command returns before navigation
            // finishes.
            Task.Run(async () =>
            {
                await flowWorker.ExecuteAsync();
            });
        }
        #endregion

        private void SelectMainItem(MenuItem item)
        {
            if(item.PresentationStyle != MenuPresentationStyle.CustomModal)
            {
                SimpleSelectItem(ref _currentMainMenuItem, item, MenuLocation.MainMenu);
            }
            else if(item.PresentationStyle == MenuPresentationStyle.CustomModal)
            {
                _currentModalMenuItem = item;
            }
        }

        /// <summary>
        /// currentItem is passed by ref so the caller's location-specific field is replaced.
        /// newItem must be non-null, because it is marked Selected without a check. The outgoing
        /// item is recorded in _previousSelectedItem before it is deselected.
        /// </summary>
        private void SimpleSelectItem(ref MenuItem currentItem, MenuItem newItem, MenuLocation location)
        {
            _previousSelectedItem = currentItem;
            if (currentItem != null)
            {
                currentItem.Selected = false;
            }

            currentItem = newItem;
            currentItem.Selected = true;

            // With chain_menu_selection on, selecting in the toolbar clears the main item's
            // Selected flag and the reverse; the other location's current-item field itself is
            // kept.
            if (_behaviours.BoolBehaviourForKey("chain_menu_selection", null))
            {
                if (location == MenuLocation.ToolBar && _currentMainMenuItem != null)
                {
                    _currentMainMenuItem.Selected = false;
                }
                else if(location == MenuLocation.MainMenu && _currentToolBarMenuItem != null)
                {
                    _currentToolBarMenuItem.Selected = false;
                }
            }
        }
    }
}
