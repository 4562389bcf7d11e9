using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
  [MvxFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel),
   FragmentContentId = Resource.Id.primary_region, IsCacheableFragment = false)]
  public abstract class CategoryTreeView<T> : PhxFragment<T> where T : CategoryTreeViewModel
  {
    private LoadingOverlay _loadingOverlay;

    /// <summary>
    /// All category trees share the generic catalog layout unless a subclass overrides it.
    /// </summary>
    protected override int FragmentId
    {
      get { return Resource.Layout.fragment_catalog_generic; }
    }

    protected virtual int MenuItemId
    {
      get { return -1; }
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      base.OnCreateView(inflater, container, savedInstanceState);

      var view = this.BindingInflate(FragmentId, container, false);
      _loadingOverlay = view.FindViewById<LoadingOverlay>(Resource.Id.fragment_loading_view);

      return view;
    }

    /// <summary>
    /// Back is always consumed and sends focus to the menu entry given by MenuItemId, default -1.
    /// </summary>
    public override bool OnBackPressed()
    {
      Mvx.Resolve<IGlobalNavigationController>().FocusOn(MenuItemId);
      return true;
    }

    /// <summary>
    /// Null check covers a layout without the loading view, or a pause before the view was created.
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
