/*
 * Builds and maintains a toolbar menu for fragments whose view model exposes ToolBarMenuItems, and
 * shows or hides that toolbar as remote-playback media routes come and go. OnCreate creates the
 * media router objects before base.OnCreate runs. OnResume registers the router callback,
 * subscribes a listener that rebuilds the menu on each ToolBarMenuItems change, and builds the
 * menu once. OnPause unregisters the callback and OnDestroy clears the listener. CreateToolbarMenu
 * stores the toolbar it finds in _menuToolbar, which the nested callback reads to set visibility.
 * Item clicks are mapped back to view-model items and navigate to their deep links.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using Android.Content;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.BindingContext;

using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Zenvimex.Core.ViewModels;
using Android.Support.V7.Media;
using Android.Gms.Cast.Framework.Media.Widget;
using Android.Gms.Cast.Framework;
using MvvmCross.Platform;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BaseToolbarFragment<T> : PhxFragment<T> where T : PhxToolbarViewModel, IPhxViewModel
    {
        MediaRouter _mediaRouter;
        MediaRouter.Callback _mediaRouterCallback;
        MediaRouteSelector _mediaRouteSelector;
        Android.Support.V7.Widget.Toolbar _menuToolbar;
        /// <summary>
        /// Set up in OnResume to rebuild the menu when ToolBarMenuItems changes; cleared and
        /// dropped in OnDestroy.
        /// </summary>
        MvvmCross.Core.ViewModels.MvxPropertyChangedListener _toolbarListener;

        /// <summary>
        /// Action view for the search item; it is null here, so a subclass that shows a search item
        /// overrides it.
        /// </summary>
        protected virtual Android.Widget.SearchView SearchView
        {
            get { return null; }
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // Router, selector and callback must exist before OnResume registers them; the
            // selector limits discovery to routes that support remote playback.
            _mediaRouter = MediaRouter.GetInstance(Activity);
            _mediaRouteSelector = new MediaRouteSelector.Builder()
              .AddControlCategory(MediaControlIntent.CategoryRemotePlayback)
              .Build();
            _mediaRouterCallback = new CastMediaRouterCallback (this);

            base.OnCreate (savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Discovery is requested only while the fragment is resumed; OnPause removes the same
            // callback.
            _mediaRouter.AddCallback(_mediaRouteSelector, _mediaRouterCallback,
              MediaRouter.CallbackFlagRequestDiscovery);

            // support for toolbar binding
            _toolbarListener = new MvvmCross.Core.ViewModels.MvxPropertyChangedListener(this.ViewModel);
            _toolbarListener.Listen(() => this.ViewModel.ToolBarMenuItems, CreateToolbarMenu);

            // Builds the menu at once, because the listener only reacts to later property-change
            // notifications.
            this.CreateToolbarMenu();
        }

        public override void OnPause()
        {
            base.OnPause();

            _mediaRouter.RemoveCallback(_mediaRouterCallback);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_toolbarListener != null)
            {
                _toolbarListener.Clear();
                _toolbarListener = null;
            }
        }

        /// <summary>
        /// Keeps the menu toolbar's visibility in step with route discovery. An added route always
        /// shows it, while a changed or removed route shows it only if the menu still has a visible
        /// item.
        /// </summary>
        private class CastMediaRouterCallback : MediaRouter.Callback
        {
            private BaseToolbarFragment<T> parent { get; set; }

            public CastMediaRouterCallback(BaseToolbarFragment<T> parentView)
            {
                this.parent = parentView;
            }

            public override void OnRouteChanged(MediaRouter router, MediaRouter.RouteInfo route)
            {
                // Does nothing until CreateToolbarMenu has found the toolbar and its menu.
                if(this.parent._menuToolbar != null && this.parent._menuToolbar.Menu != null)
                {
                    this.parent._menuToolbar.Visibility = !this.parent._menuToolbar.Menu.HasVisibleItems
                        ? ViewStates.Gone
                        : ViewStates.Visible;
                }

                base.OnRouteChanged(router, route);
            }

            public override void OnRouteRemoved(MediaRouter router, MediaRouter.RouteInfo route)
            {
                if (this.parent._menuToolbar != null && this.parent._menuToolbar.Menu != null)
                {
                    // Removing a route hides the toolbar only when it has no visible items left.
                    this.parent._menuToolbar.Visibility = !this.parent._menuToolbar.Menu.HasVisibleItems
                        ? ViewStates.Gone
                        : ViewStates.Visible;
                }

                base.OnRouteRemoved(router, route);
            }

            public override void OnRouteAdded(MediaRouter router, MediaRouter.RouteInfo route)
            {
                if (this.parent._menuToolbar != null && this.parent._menuToolbar.Menu != null)
                {
                    this.parent._menuToolbar.Visibility = ViewStates.Visible;
                }

                base.OnRouteAdded(router, route);
            }
        }

        /// <summary>
        /// A toolbar item opens its deep link; items may share an id (the browse items), so the
        /// title tells them apart.
        /// </summary>
        private void MenuToolbar_MenuItemClick(object sender, Android.Support.V7.Widget.Toolbar.MenuItemClickEventArgs e)
        {
            // If no item matches, or the match has an empty DeepLinkPath, the click is ignored.
            var item = ViewModel?.ToolBarMenuItems?.FirstOrDefault(arg => (int)arg.MenuItemId == e.Item.ItemId && arg.Text == e.Item.Title);
            if (item != null && !string.IsNullOrEmpty(item.DeepLinkPath))
            {
                Mvx.Resolve<IPhxNavigationService>().NavigateToAsync(item.DeepLinkPath, null);
            }
        }

        /// <summary>
        /// Can run many times: the click handler is removed before it is added so it stays attached
        /// once, and the menu is cleared before items are added. Returns early when the view or the
        /// actionbar_menu toolbar is missing.
        /// </summary>
        private void CreateToolbarMenu()
        {
            if (this.View == null) return;

            _menuToolbar = this.View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.actionbar_menu);
            if (_menuToolbar == null) return;
            _menuToolbar.MenuItemClick -= MenuToolbar_MenuItemClick;
            _menuToolbar.MenuItemClick += MenuToolbar_MenuItemClick;

            var menu = _menuToolbar.Menu;
            menu.Clear();

            // This check comes after Clear, so a null view model or item list leaves an empty
            // menu.
            if (this.ViewModel == null || this.ViewModel.ToolBarMenuItems == null) return;

            var platProps = Mvx.Resolve<IPlatformProperties>();
            List<MenuItem> menuList;

            // On handsets the order is reversed, so items [A, B, C] are added as C, B, A with
            // order values 0, 1, 2.
            if (platProps.DeviceFormFactor == FormFactor.Handset)
            {
                menuList = this.ViewModel.ToolBarMenuItems.AsEnumerable().Reverse().ToList();
            }
            else
            {
                // Other form factors add the view model's list in its own order.
                menuList = this.ViewModel.ToolBarMenuItems;
            }

            int counter = 0;
            foreach (var menuItem in menuList)
            {
                // Every item goes into group 1, and counter sets its position in the menu.
                var m = menu.Add(1, (int)menuItem.MenuItemId, counter++, menuItem.Text);
                m.SetEnabled(true);
                m.SetVisible(true);

                if (menuItem.MenuItemId == MenuItemIdentifier.rc_Search && this is SearchActivity)
                {
                    m.SetActionView(SearchView);
                    m.SetShowAsAction(ShowAsAction.Always);
                }
                else if (menuItem.MenuItemId == MenuItemIdentifier.rc_Casting)
                {
                    // The cast item gets a media route action provider and is always shown as an
                    // action; CastButtonFactory then wires the Cast route button to the same menu
                    // id.
                    var mediaRouteActionProvider = new Android.Support.V7.App.MediaRouteActionProvider(this.Activity);
                    Android.Support.V4.View.MenuItemCompat.SetActionProvider(m, mediaRouteActionProvider);
                    Android.Support.V4.View.MenuItemCompat.SetShowAsAction(m, Android.Support.V4.View.MenuItemCompat.ShowAsActionAlways);

                    CastButtonFactory.SetUpMediaRouteButton(this.Activity.ApplicationContext, menu, (int) menuItem.MenuItemId);
                }

            }

            // Hides the toolbar when nothing ended up visible; the route callback can show it
            // again later.
            if(!this._menuToolbar.Menu.HasVisibleItems)
            {
                this._menuToolbar.Visibility = ViewStates.Gone;
            }
        }
    }
}
