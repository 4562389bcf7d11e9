using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Attributes;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Core.Carousels;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// Leanback vertical grid bound to an MvvmCross recycler adapter; all bindable properties forward
  /// to the adapter, so one must be set before any of them are used.
  /// </summary>
  public abstract class BaseVerticalCarouselGridView : VerticalGridView
  {
    protected ShadowOverlayHelper _shadowOverlayHelper;

    protected BaseVerticalCarouselGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public BaseVerticalCarouselGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
    }

    public IMvxRecyclerAdapter Adapter
    {
      get { return GetAdapter() as IMvxRecyclerAdapter; }
    }

    [MvxSetToNullAfterBinding]
    public IEnumerable ItemsSource
    {
      get { return Adapter.ItemsSource; }
      // Order matters: subclasses see the new source before the adapter swaps, and selection is
      // restored only after the adapter holds the new items.
      set
      {
        WillChangeItemsSource(value);
        Adapter.ItemsSource = value;
        UpdateSelectedPosition();
      }
    }

    public int ItemTemplateId
    {
      get { return Adapter.ItemTemplateId; }
      set { Adapter.ItemTemplateId = value; }
    }

    public ICommand ItemClick
    {
      get { return Adapter.ItemClick; }
      set { Adapter.ItemClick = value; }
    }

    public ICommand ItemLongClick
    {
      get { return Adapter.ItemLongClick; }
      set { Adapter.ItemLongClick = value; }
    }

    /// <summary>
    /// Shadow helper must reach the adapter before the grid is prepared for shadows; child clipping
    /// is turned off so shadows drawn outside item bounds show.
    /// </summary>
    protected virtual void CreateShadowHelper(Context context, PhxBaseCatalogAdapter adapter)
    {
      _shadowOverlayHelper = new ShadowOverlayHelper.Builder()
        .NeedsShadow(shadowEnabled: true)
        .NeedsRoundedCorner(roundedCornerEnabled: false)
        .PreferZOrder(preferZ: false)
        .Options(new ShadowOverlayHelper.Options())
        .Build(context);

      adapter.SetShadowHelper(_shadowOverlayHelper);
      _shadowOverlayHelper.PrepareParentForShadow(this);

      SetClipChildren(false);
    }

    protected virtual void WillChangeItemsSource(IEnumerable itemsSource)
    {
    }

    /// <summary>
    /// Only catalog item sources carry a Selected flag; the 100 ms delay lets the grid lay out the
    /// new items before the position is set.
    /// </summary>
    protected virtual void UpdateSelectedPosition()
    {
      if (Adapter.ItemsSource is IEnumerable<IPhxCatalogItemViewModel>)
      {
        var selectedIndex = GetSelectedIndex(Adapter.ItemsSource);
        if (selectedIndex > -1)
          PostDelayed(() => SetSelectedPosition(selectedIndex, null), 100);
      }
    }

    /// <summary>
    /// Returns the index of the first selected item, or -1 when none is selected, the list is
    /// empty, or the source is not catalog items; e.g. Selected only on the third item gives 2.
    /// </summary>
    protected virtual int GetSelectedIndex(IEnumerable source)
    {
      if (source is IEnumerable<IPhxCatalogItemViewModel>)
      {
        var items = source as IEnumerable<IPhxCatalogItemViewModel>;
        var result = -1;
        var index = 0;

        foreach (var item in items)
        {
          if (item.Selected)
          {
            result = index;
            break;
          }
          index++;
        }

        return result;
      }

      return -1;
    }
  }
}
