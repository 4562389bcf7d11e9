/*
 * Shows each standard fragment as a page in a view pager instead of placing it in a container.
 * ShowStandardFragment appends the fragment to a lazily created PhxFragmentPagerAdapter and
 * scrolls to it. Close scrolls back one page, waits for the scroll to finish, then removes the
 * page and its child view model. ViewPortPageIndex always holds the last page's index and is
 * pushed one way to the view model's PageIndex through a binding set up in OnCreate.
 * SetContentView attaches the adapter to the pager found in the layout. Left and right navigation
 * items are each inflated into the root page view at most once.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;

using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Cirrious.MvvmCross.ViewModels;

using Phoenix.Core;
using Phoenix.Platform.Droid;
using System.Threading.Tasks;

namespace Phoenix.Platform.Droid
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public abstract class PhxPageActivity<T> : PhxActivity<T>, IPhxPageActivity
        where T : PhxPageViewModel
    {
        #region Nagivation items

        /// <summary>
        /// Stays null until SetLeftNavigationItem succeeds, and is never replaced after that.
        /// </summary>
        private View _leftNavigationItem = null;
        public View LeftNavigationItem
        {
            get { return _leftNavigationItem; }
        }

        private View _rightNavigationItem = null;
        public View RightNavigationItem
        {
            get { return _rightNavigationItem; }
        }

        #endregion

        #region Data-Binding Properties

        /// <summary>
        /// T is constrained to PhxPageViewModel, so this cast matches the activity's own view model
        /// type.
        /// </summary>
        public PhxPageViewModel PageViewModel { get { return (PhxPageViewModel)ViewModel; } }

        /// <summary>
        /// -1 means no page has been added yet; after each add or remove it becomes the adapter's
        /// Count minus one.
        /// </summary>
        private int _viewPortPageIndex = -1;
        /// <summary>
        /// Contains this index of the page which is currently visible out of all pages displayed in the activity.
        /// </summary>
        public int ViewPortPageIndex
        {
            get
            {
                return _viewPortPageIndex;
            }
            set
            {
                // The change event is raised on every assignment, even when the value is the same
                // as before.
                _viewPortPageIndex = value;
                OnViewPortPageIndexChanged();
            }
        }
        public event EventHandler ViewPortPageIndexChanged;
        protected void OnViewPortPageIndexChanged()
        {
            if (this.ViewPortPageIndexChanged != null)
                this.ViewPortPageIndexChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Properties

        private PhxFragmentPagerAdapter _pageAdapter = null;
        protected PhxFragmentPagerAdapter PageAdapter
        {
            get
            {
                // Created lazily from FragmentManager so ShowStandardFragment can add pages before
                // SetContentView has found and attached the pager.
                if (_pageAdapter == null)
                    _pageAdapter = new PhxFragmentPagerAdapter(FragmentManager);
                return _pageAdapter;
            }
        }
        /// <summary>
        /// Null until SetContentView runs, which is why the page methods check it before scrolling.
        /// </summary>
        protected PhxPagedViewPager _viewPager = null;
        /// <summary>
        /// The same 600 ms value drives the pager's custom scroller and the delay in Close, so a
        /// page is removed only after the scroll back has finished.
        /// </summary>
        private int _scrollDuration = 600; // default scroll duration is bigger then standard scroll duration of 250ms

        #endregion

        #region Protected Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // OneWayToSource means the view model's PageIndex receives this activity's page index
            // but never writes back to it.
            this.CreateBindingSet<PhxPageActivity<T>, PhxPageViewModel>().Bind(this)
                .For(x => x.ViewPortPageIndex).To(vm => vm.PageIndex).OneWayToSource().Apply();
        }

        protected override void ShowStandardFragment(IMvxFragmentView fragment, FragmentTransaction transaction)
        {
            // The transaction is disposed without being committed because the fragment goes into
            // the pager adapter rather than into a layout container.
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }

            // Page fragments get this activity as their page navigation controller before they are
            // added.
            if (fragment is IPhxPageFragment)
                (fragment as IPhxPageFragment).PageNavigationController = this;
            PageAdapter.AddPage(fragment as IPhxFragment);
            PageAdapter.NotifyDataSetChanged();
            // For example, with two pages already shown, adding a third makes Count 3, scrolls the
            // pager to index 2 with animation and sets ViewPortPageIndex to 2.
            if (_viewPager != null)
                _viewPager.SetCurrentItem(PageAdapter.Count - 1, true);
            ViewPortPageIndex = PageAdapter.Count - 1;
        }
      
        public override async Task<bool> Close(PhxPresentationHint hint)
        {
            IPhxViewModel viewModel = hint.Target;
            // A dialog fragment on top of the stack whose view model is the target is closed
            // first, and the pages are left as they are.
            if (this.DialogFragments.Count > 0 && this.DialogFragments.Peek().ViewModel == viewModel)
                return await CloseDialogFragment(hint);

            var fragment = PageAdapter.CurrentFragment;
            // Only the adapter's current fragment can be closed, and only when its view model is
            // the hint's target; any other target completes the hint with false.
            if (fragment is IMvxFragmentView && ((IMvxFragmentView)fragment).ViewModel == viewModel)
            {
                // For example, with Count 3 the pager scrolls to index 1, the method waits 600 ms,
                // the page is removed leaving Count 2, and ViewPortPageIndex becomes 1.
                if (_viewPager != null)
                    _viewPager.SetCurrentItem(PageAdapter.Count - 2, true);
                await Task.Delay(_scrollDuration);
                PageAdapter.RemovePage(fragment as IPhxFragment);
                PageAdapter.NotifyDataSetChanged();
                ViewPortPageIndex = PageAdapter.Count - 1;
                ViewModel.RemoveChildViewModel((((IMvxFragmentView)fragment).ViewModel as IPhxViewModel));
                // The result is also reported through the hint's completion source; TrySetResult
                // does not throw if a result was already set.
                hint.CompletionSource.TrySetResult(true);
                return true;
            }
            else
            {
                hint.CompletionSource.TrySetResult(false);
                return false;
            }
        }

        public override void SetContentView(int layoutResId)
        {
            base.SetContentView(layoutResId);

            // The layout passed in must contain a PhxPagedViewPager with the id pager.
            _viewPager = FindViewById<PhxPagedViewPager>(Resource.Id.pager);
            _viewPager.Adapter = PageAdapter;
            _viewPager.CustomScroller = new PhxCustomSpeedScroller(this, _scrollDuration);
            // Pages added before the layout was set are shown at once, jumping to the last one
            // without animation.
            if (PageAdapter.Count > 0)
                _viewPager.SetCurrentItem(PageAdapter.Count - 1, false);
        }

        public virtual void SetLeftNavigationItem(int resourceId, ViewGroup.LayoutParams lp)
        {
            ViewGroup rootView = FindViewById<ViewGroup>(Resource.Id.RootPageView);
            // Returns without doing anything if the layout has no RootPageView or if the item was
            // already added.
            if (rootView == null)
                return;
            if (_leftNavigationItem != null)
                return;

            // BindingInflate inflates the layout through MvvmCross so bindings declared in it are
            // applied against this activity's binding context.
            _leftNavigationItem = this.BindingInflate(resourceId, null);
            rootView.AddView(_leftNavigationItem, lp);
        }

        public virtual void SetRightNavigationItem(int resourceId, ViewGroup.LayoutParams lp)
        {
            ViewGroup rootView = FindViewById<ViewGroup>(Resource.Id.RootPageView);
            if (rootView == null)
                return;
            if (_rightNavigationItem != null)
                return;

            // As on the left side, the first inflated view is kept and later calls change nothing.
            _rightNavigationItem = this.BindingInflate(resourceId, null);
            rootView.AddView(_rightNavigationItem, lp);
        }

        #endregion

    }
}
