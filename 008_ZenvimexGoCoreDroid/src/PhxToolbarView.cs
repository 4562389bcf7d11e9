/*
 * Hosts a toolbar inside the base view and binds its ToolbarMenuItems property to the view model's
 * ToolBarMenuItems. Each time the binding sets that property, OnMenuItemsChanged clears the
 * toolbar menu. It then walks the view model's list: each casting item inflates the
 * chromecast_toolbar menu and sets up the Cast route button, and the other items add nothing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Cast.Framework;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    public class PhxToolbarView<T> : PhxDroidView<T> where T : class, IMvxViewModel, IPhxToolbarViewModel
    {
        Android.Support.V7.Widget.Toolbar MenuToolbar;

        List<MenuItem> _toolbarMenuItems;
        /// <summary>
        /// The getter never returns null and creates an empty list on first read. The setter stores
        /// the value and rebuilds the menu.
        /// </summary>
        public List<MenuItem> ToolbarMenuItems
        {
            get
            {
                if (_toolbarMenuItems == null)
                {
                    _toolbarMenuItems = new List<MenuItem>();
                }
                return _toolbarMenuItems;
            }
            set
            {
                _toolbarMenuItems = value;
                OnMenuItemsChanged();
            }
        }

        public PhxToolbarView(Context context, MvxViewModelInstanceRequest request) : base(context, request)
        {
            CommonInit(context);
        }

        public PhxToolbarView(Context context, PhxToolbarViewModel viewModel, IMvxBindingContext bindingContext) : base(context, viewModel, bindingContext)
        {
            CommonInit(context);
        }

        Context _context;

        private void CommonInit(Context ctx)
        {
            _context = ctx;

            MenuToolbar = new Android.Support.V7.Widget.Toolbar(ctx);
            this.Id = new Random().Next();

            (this as RelativeLayout).SetGravity(GravityFlags.CenterVertical);
            // MenuToolbar is created and added before the binding is applied, because
            // OnMenuItemsChanged returns early while it is null.
            AddView(MenuToolbar, new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

            var set = this.CreateBindingSet<PhxToolbarView<T>, T>();
            set.Bind<PhxToolbarView<T>>(this).For(x => x.ToolbarMenuItems).To(vm => vm.ToolBarMenuItems);
            set.Apply();
        }

        void OnMenuItemsChanged()
        {
            if (MenuToolbar == null) return;
            var menu = MenuToolbar.Menu;
            menu.Clear();

            if (this.ViewModel == null || this.ViewModel.ToolBarMenuItems == null) return;

            foreach (var menuItem in this.ViewModel.ToolBarMenuItems)
            {
                if (menuItem.MenuItemId == MenuItemIdentifier.rc_Casting)
                {
                    // The cast needs the view to have been created with an Activity context, which
                    // supplies the MenuInflater.
                    var actionActivity = (Activity)_context;

                    actionActivity.MenuInflater.Inflate(Resource.Layout.chromecast_toolbar, menu);
                    CastButtonFactory.SetUpMediaRouteButton(Application.Context, menu, Resource.Id.media_route_menu_item);
                }
            }
        }
    }
}
