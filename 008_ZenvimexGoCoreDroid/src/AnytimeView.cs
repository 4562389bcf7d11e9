/*
 * Shows the catalogue list and opens or closes a filter popup. The binding made in OnCreateView
 * pushes the view model's ShowFilterView into this fragment's setter, and the setter opens or
 * dismisses the popup. Any dismissal writes false back to the view model. The jump bar's touch
 * event is hooked in OnCreateView and unhooked in OnDestroy. A touch scrolls the list to the
 * section named by the touched string.
 */
using System;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Color = Android.Graphics.Color;

using Phoenix.Platform.Droid;
using Phoenix.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Fragment for the category catalogue: its toolbar (the trees: movies, TV shows, kids), binds
    /// the filter popup flag and lets the jump bar scroll the list to a section.
    /// </summary>
    public class AnytimeView : BaseToolbarFragment<AnytimeCategoryTreeViewModel>
    {
        private bool _showFilterView;
        public bool ShowFilterView
        {
            get
            {
                return _showFilterView;
            }
            set
            {
                // The handler runs on every assignment, not only when the value changes, so each
                // true opens a fresh popup.
                _showFilterView = value;
                HandleShowFilterView(_showFilterView);
            }
        }
        RecyclerView _catalogView;
        PopupWindow _filterPopup;
        LinearLayout _tabContainerView;
        JumpBar _jumpbar;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.catalog_list_view_tabbed, null);

            _catalogView = view.FindViewById<RecyclerView>(Resource.Id.carousels);
            _tabContainerView = view.FindViewById<LinearLayout>(Resource.Id.TabContainer);
            _jumpbar = view.FindViewById<JumpBar>(Resource.Id.jumpBar);

            // The layout may have no jump bar, and the same null check guards the unhook in
            // OnDestroy.
            if (_jumpbar != null)
                _jumpbar.touchEvent += OnJumpBarTouchEvent;

            var set = this.CreateBindingSet<AnytimeView, AnytimeCategoryTreeViewModel>();

            // A change to the view model's flag runs the setter above and so opens or closes the
            // popup.
            set.Bind(this).For(x => x.ShowFilterView).To(vm => vm.ShowFilterView);

            set.Apply();

            return view;
        }
        public override void OnDestroy()
        {
            if (_jumpbar != null)
                _jumpbar.touchEvent -= OnJumpBarTouchEvent;

            base.OnDestroy();
        }
        void OnJumpBarTouchEvent(string param)
        {
            // Only an indexed adapter can map the touched string to a row. With any other adapter
            // the touch does nothing.
            var adapter = _catalogView.GetAdapter() as MvxIndexedItemListAdapter;
            if (!(_catalogView.GetAdapter() is MvxIndexedItemListAdapter))
                return;
            var index = adapter.GetPositionForIndex(param);

            // A negative position is skipped. An offset of 0 puts the section's first row at the
            // top of the list.
            if (index >= 0)
            {
                ((_catalogView.GetLayoutManager() as LinearLayoutManager)).ScrollToPositionWithOffset(index, 0);
            }

        }

        private void HandleShowFilterView(bool show)
        {
            if (show)
            {
                // The filter tab is found by a tag that holds the filter group's identifier. If
                // the tab container has no such tab, no popup opens.
                var filterButton = _tabContainerView.FindViewWithTag(new Java.Lang.String(ViewModel.FilterGroup.Identifier));
                if (filterButton == null)
                    return;

                var view = this.BindingInflate(Resource.Layout.mvx_filter_list, null);

                // The width comes from a dimension resource and the height wraps its content. With
                // focusable true and the transparent background drawable set next, a touch outside
                // the popup or the back key can dismiss it.
                var popup = new PopupWindow(view, Resources.GetDimensionPixelSize(Resource.Dimension.fgo_anytime_filter_popup_w), ViewGroup.LayoutParams.WrapContent, true);
                popup.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

                // Every dismissal, including the one in the else branch below, sets the view
                // model's flag back to false, so the flag matches the screen. The null check
                // covers a dismissal after the view model is gone.
                popup.DismissEvent += (sender, e) =>
                {
                    if (ViewModel != null)
                        ViewModel.ShowFilterView = false;
                };

                popup.ShowAsDropDown(filterButton);
                _filterPopup = popup;
            }
            else
                _filterPopup?.Dismiss();
        }
    }
}
