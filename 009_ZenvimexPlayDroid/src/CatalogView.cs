using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core;
using Phoenix.Core.Carousels;
using Android.OS;
using Android.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
  [MvxFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel),
   FragmentContentId = Resource.Id.primary_region, IsCacheableFragment = false,
   EnterAnimation = Resource.Animation.frag_fade_in, ExitAnimation = Resource.Animation.frag_fade_out,
   PopEnterAnimation = Resource.Animation.frag_fade_in,
   PopExitAnimation = Resource.Animation.frag_fade_out)]
  public abstract class CatalogView<T> : PhxFragment<T> where T : PhxCatalogListViewModel<Canvas>
  {
    private LoadingOverlay _loadingOverlay;

    /// <summary>
    /// -1 is the default menu target; subclasses override it to choose which menu entry gets focus
    /// on back.
    /// </summary>
    protected virtual int MenuItemId
    {
      get { return -1; }
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      base.OnCreateView(inflater, container, savedInstanceState);

      // FragmentId comes from the concrete subclass; the layout may omit the loading overlay.
      var view = this.BindingInflate(FragmentId, container, false);
      _loadingOverlay = view.FindViewById<LoadingOverlay>(Resource.Id.fragment_loading_view);

      return view;
    }

    /// <summary>
    /// Back never leaves the fragment: it moves focus to the menu entry and reports the key as
    /// handled.
    /// </summary>
    public override bool OnBackPressed()
    {
      Mvx.Resolve<IGlobalNavigationController>().FocusOn(MenuItemId);
      return true;
    }

    /// <summary>
    /// The overlay is paused before the fragment and resumed before it; the null check covers
    /// layouts without a loading view.
    /// </summary>
    public override void OnPause()
    {
      if (_loadingOverlay != null)
        _loadingOverlay.OnPause();

      base.OnPause();
    }

    public override void OnResume()
    {
      if (_loadingOverlay != null)
        _loadingOverlay.OnResume();

      base.OnResume();
    }
  }
}
