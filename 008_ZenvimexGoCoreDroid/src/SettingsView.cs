/*
 * Shows the settings menu as a recycler list and sizes the list to one item height times the
 * number of menu items. A property listener recomputes that height whenever SettingsMenuItems
 * changes, and OnDestroy clears the listener.
 */
using System;
using Android.OS;
using Phoenix.Core;
using MvvmCross.Droid.Views;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Platform.Droid;
using DecoratorNoLastSeparator = Phoenix.Platform.Droid.DecoratorNoLastSeparator;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public class SettingsView : BaseNoSearchFragment<SettingsViewModel>
    {
        MvxPropertyChangedListener _itemsListener;

        MvxRecyclerView _carousel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.settings_view, null);

            _carousel = view.FindViewById<MvxRecyclerView>(Resource.Id.MenuItemList);
            _carousel.AddItemDecoration(new DecoratorNoLastSeparator(Resource.Id.separator));

            _itemsListener = new MvxPropertyChangedListener(ViewModel);
            // The direct call right after Listen covers items that were already set before
            // listening began.
            _itemsListener.Listen(() => ViewModel.SettingsMenuItems, OnMenuItemsChanged);
            OnMenuItemsChanged();

            return view;
        }

        public override void OnDestroy()
        {
            _itemsListener.Clear();
            base.OnDestroy();
        }

        private void OnMenuItemsChanged()
        {
            // While there is no item list, the height is left as the layout set it.
            if (ViewModel.SettingsMenuItems == null)
                return;

            // GetDimension returns pixels as a float, which is rounded to an int. For example, a
            // 48 px item height with 5 items gives a list height of 240 px.
            var totalSize = Convert.ToInt32(Resources.GetDimension(Resource.Dimension.fgo_settings_item_height)) * ViewModel.SettingsMenuItems.Count;
            _carousel.LayoutParameters.Height = totalSize;
        }
    }
}
