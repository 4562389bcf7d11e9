/*
 * Backs the kids section: Initialize starts a background fetch of the left menu and looks for the
 * kids entry. When that entry exists, its selected title image and accessibility text go into
 * bindable properties. The toolbar is then rebuilt from the entitlement-filtered toolbar items
 * that the entry supports. Initialize returns the base task without waiting for this work, so
 * these properties fill in later, from a pool thread. Back navigation goes to the home route.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Core;

using MvvmCross.Platform;

namespace Zenvimex.Go.Core
{
    public class KidsViewModel : KidsCatalogViewModel, ISearchableViewModel
    {
        private string _navigationImage;
        public string NavigationImage
        {
            get { return _navigationImage; }
            set { SetProperty(ref _navigationImage, value); }
        }
        private string _accessibilityNavigationTitle;
        public string AccessibilityNavigationTitle
        {
            get { return _accessibilityNavigationTitle; }
            set { SetProperty(ref _accessibilityNavigationTitle, value); }
        }
        public ISearchViewModel SearchViewModel { get; private set; }

        
        public KidsViewModel()
        {
            this.SearchViewModel = new SearchViewModel();
        }

        /// <summary>
        /// The fetch is not awaited, so callers awaiting Initialize only wait for the base
        /// initialization.
        /// </summary>
        public override Task Initialize()
        {
            Task.Run(async () =>
                {
                    var apiService = Mvx.Resolve<IZenvimexAPIService>();
                    var leftmenu = await apiService.FetchMenuItems(MenuLocation.Left);
                    var kidsItem = leftmenu.Where(x => x.MenuItemId == MenuItemIdentifier.MenuKidsMenu).FirstOrDefault();
                    if(kidsItem != null)
                    {
                        NavigationImage = kidsItem.TitleImageSelected;
                        AccessibilityNavigationTitle = kidsItem.AccessibilityText;
                        // If the kids entry is missing, nothing is assigned and the toolbar keeps
                        // whatever the base class set.
                        var toolbarmenu = (await apiService.FetchMenuItems(MenuLocation.Toolbar)).FilterByEntitlements();
                        // Items absent from SupportedToolbarItems are dropped, and IndexOf sets
                        // the order: supported [C, A] with toolbar A, B, C gives C, A.
                        var newToolBarItems = toolbarmenu.Where(arg => kidsItem.SupportedToolbarItems.Contains(arg.MenuItemId)).OrderBy(
                            j => { return kidsItem.SupportedToolbarItems.IndexOf(j.MenuItemId); }).ToList();
                        ToolBarMenuItems = newToolBarItems;
                    }
                });
            return base.Initialize();
        }

        protected override void BackCommandExecute()
        {
            Task.Run(async () =>
                {
                    // The two routes differ only in AwaitClose, which is true on Android and false
                    // elsewhere.
                    if(Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.Android)
                    {
                        await NavigationService.NavigateToAsync("://main/home?Animated=true|AwaitClose=true");
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync("://main/home?Animated=true|AwaitClose=false");
                    }
                });
        }
    }
}
