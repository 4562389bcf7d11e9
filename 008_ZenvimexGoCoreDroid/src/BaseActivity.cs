/*
 * Base for activities whose action bar uses a custom view holding a title, a logo, a right-item
 * slot and a toolbar menu. OnCreateOptionsMenu rebuilds that toolbar's menu from the view model's
 * ToolBarMenuItems. Each item gets a search view, a cast button or a drawable icon. OnResume and
 * OnPause attach and detach the toolbar's click handler. The handler matches a click back to its
 * menu item and, once the click timeout has passed, passes it to OnToolbarMenuItemSelected, which
 * follows the item's deep link.
 */
using System;
using Android.Gms.Cast.Framework;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using System.Linq;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using SearchView = Android.Widget.SearchView;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BaseActivity<T> : PhxActivity<T>, INavigationActivity where T : class, IMvxViewModel, IPhxToolbarViewModel
    {
        /// <summary>
        /// When set, it is cleared and released in OnDestroy.
        /// </summary>
        MvxPropertyChangedListener _toolbarListener = null;

        /// <summary>
        /// Becomes the action view of the search menu item. With the default null, that item gets
        /// no action view.
        /// </summary>
        protected virtual SearchView SearchView { get { return null; } }

        protected override void OnResume()
        {
            base.OnResume();


            // The handler is added on each resume and removed in OnPause, so it is attached once
            // while the activity is in the foreground.
            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                var toolbarMenu = SupportActionBar.CustomView.FindViewById<Toolbar>(Resource.Id.actionbar_menu);
                toolbarMenu.MenuItemClick += ToolbarMenu_MenuItemClick;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                var toolbarMenu = SupportActionBar.CustomView.FindViewById<Toolbar>(Resource.Id.actionbar_menu);
                toolbarMenu.MenuItemClick -= ToolbarMenu_MenuItemClick;
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if(_toolbarListener !=null)
            {
                _toolbarListener.Clear();
                _toolbarListener = null;
            }
        }
        /// <summary>
        /// Showing a title hides the logo, but only when the title view exists. Without the custom
        /// bar, nothing changes.
        /// </summary>
        public virtual void SetActionBarTitle(string text)
        {
            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                var titleView = SupportActionBar.CustomView.FindViewById<TextView>(Resource.Id.navBarTitle);
                if (titleView != null)
                {
                    titleView.Text = text;
                    titleView.Visibility = ViewStates.Visible;

                    var logoView = SupportActionBar.CustomView.FindViewById<ImageView>(Resource.Id.navbarLogo);
                    if (logoView != null)
                    {
                        logoView.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// True hides the title and shows the logo. False hides only the logo and leaves the
        /// title's visibility as it was.
        /// </summary>
        public virtual void SetActionBarLogo(bool visible)
        {
            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                if (visible)
                {
                    var titleView = SupportActionBar.CustomView.FindViewById<TextView>(Resource.Id.navBarTitle);
                    if (titleView != null)
                    {
                        titleView.Visibility = ViewStates.Gone;
                    }
                }

                var logoView = SupportActionBar.CustomView.FindViewById<ImageView>(Resource.Id.navbarLogo);
                if (logoView != null)
                {
                    logoView.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// The right slot and the toolbar menu take turns. Adding a view hides the menu. Clear
        /// removes the given view and shows the menu again, so callers must pass the same view they
        /// added.
        /// </summary>
        public virtual void SetRightItem(Android.Views.View view, bool clear = false)
        {
            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                var toolbarMenu = SupportActionBar.CustomView.FindViewById<Toolbar>(Resource.Id.actionbar_menu);
                var rightItemLayout = SupportActionBar.CustomView.FindViewById<RelativeLayout>(Resource.Id.RightItem);

                if (rightItemLayout != null && toolbarMenu != null)
                {
                    if (clear)
                    {
                        rightItemLayout.RemoveView(view);
                        toolbarMenu.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        rightItemLayout.AddView(view);
                        toolbarMenu.Visibility = ViewStates.Gone;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the highlighted version of the menu icon base on the current device MenuIcon convention
        /// </summary>
        private Android.Graphics.Drawables.Drawable GetMenuIcon(MenuItem item)
        {
            if (item.Image != null)
            {
                // this assumes that filenames must contain an extension but nothing about the base filename

                var extensionIndex = item.Image.LastIndexOf('.');
                // Example: an image "Home.png" has its last dot at index 4, so the name becomes
                // "menu_home_selector".
                var menuIconResourceName = "menu_" + item.Image.Substring(0, extensionIndex).ToLower() + "_selector";

                // The lookup is by name among the package's drawables at run time. A name with no
                // matching resource gives an id of 0.
                int resID = Resources.GetIdentifier(menuIconResourceName, "drawable", PackageName);
                return Resources.GetDrawable(resID);
            }
            else
            {
                return null;
            }
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            IPlatformProperties platformProperties = Mvx.Resolve<IPlatformProperties>();           

            if (SupportActionBar != null && SupportActionBar.CustomView != null)
            {
                var toolbarMenu = SupportActionBar.CustomView.FindViewById<Toolbar>(Resource.Id.actionbar_menu);
                // Only the custom toolbar's menu is cleared and refilled on each call. The menu
                // passed in by the framework goes to the base call unchanged.
                IMenu _menu = toolbarMenu.Menu;
                _menu.Clear();

                // With no view model or no items, the toolbar stays empty and false is returned.
                if (ViewModel == null || ViewModel.ToolBarMenuItems == null)
                    return false;

                int i = 0;
                // Desktop devices (except on the search screen) and the kids screen get the items
                // reversed. For example, [Home, Search, Cast] is added as [Cast, Search, Home].
                // The running counter i then sets each item's order.
                var menuItems = (platformProperties.DeviceFormFactor == FormFactor.Desktop && ViewModel.GetType() != typeof(SearchViewModel))
                                || ViewModel.GetType() == typeof(KidsViewModel) ?
                                 ViewModel.ToolBarMenuItems.AsEnumerable().Reverse().ToList() :
                                 ViewModel.ToolBarMenuItems;

                foreach (MenuItem menuItem in menuItems)
                {
                    // Group 1, the item's id as the menu id, and order i. Items may share an id,
                    // so clicks are matched by title as well.
                    var item = _menu.Add(1, (int)menuItem.MenuItemId, i++, menuItem.Text);
                    item.SetEnabled(true);
                    item.SetVisible(true);

                    // Search gets the activity's SearchView in place on mobile devices or in the
                    // search activity. Elsewhere, search falls to the icon branch below.
                    if (menuItem.MenuItemId == MenuItemIdentifier.Search && (platformProperties.DeviceFormFactor == FormFactor.Mobile || this is SearchActivity))
                    {
                        item.SetActionView(SearchView);
                        item.SetShowAsAction(ShowAsAction.Always);
                    }
                    else if (menuItem.MenuItemId == MenuItemIdentifier.Chromecast)
                    {
                        // The cast item gets a media route action provider, and the Cast framework
                        // sets up its button on the same menu id. Subclasses then get the item
                        // through OnMediaRouteMenuButtonSet.
                        var mediaRouteActionProvider = new MediaRouteActionProvider(this);
                        MenuItemCompat.SetActionProvider(item, mediaRouteActionProvider);
                        MenuItemCompat.SetShowAsAction(item, (int)ShowAsAction.Always);
                        CastButtonFactory.SetUpMediaRouteButton(this.ApplicationContext, _menu, (int)menuItem.MenuItemId);

                        OnMediaRouteMenuButtonSet(item);
                    }
                    else
                    {
                        item.SetIcon(GetMenuIcon(menuItem));
                        item.SetShowAsAction(ShowAsAction.Always);
                    }
                }
                // The custom view is redrawn and laid out again so the rebuilt menu shows.
                SupportActionBar.CustomView.Invalidate();
                SupportActionBar.CustomView.RequestLayout();

                return base.OnCreateOptionsMenu(menu);
            }
            // Without the custom bar, no menu is built and false is returned.
            return false;
        }
        private void ToolbarMenu_MenuItemClick(object sender, Toolbar.MenuItemClickEventArgs e)
        {
            var selectedMenuItem = e.Item;
            // Items may share an id (the browse items), so the title tells them apart.
            var item = ViewModel.ToolBarMenuItems.FirstOrDefault(arg => (int)arg.MenuItemId == selectedMenuItem.ItemId && arg.Text == selectedMenuItem.Title);
            if (item != null)
            {
                // A matched click counts only once ClickTimeoutExpired is true. The timeout is
                // reset before handling, so a quick second click is dropped.
                if (ClickTimeoutExpired())
                {
                    ResetClickTimeout();
                    OnToolbarMenuItemSelected(item);
                }
            }
        }

        /// <summary>
        /// The return value is true whether or not a link was followed. The click handler above
        /// does not use it.
        /// </summary>
        protected virtual bool OnToolbarMenuItemSelected(MenuItem item)
        {
            if (!string.IsNullOrEmpty(item.DeepLinkPath))
            {
                var navigationService = Mvx.Resolve<IPhxNavigationService>();
                // The navigation task is not awaited, so the click handler returns before
                // navigation finishes.
                navigationService.NavigateToAsync(item.DeepLinkPath, null);
            }
            return true;
        }
        /// <summary>
        /// Called after the cast item is set up. It does nothing here.
        /// </summary>
        protected virtual void OnMediaRouteMenuButtonSet(IMenuItem mediaRouteMenuItem)
        {

        }

    }
}
