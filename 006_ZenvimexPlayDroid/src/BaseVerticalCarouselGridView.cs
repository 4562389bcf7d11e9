using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
using Cirrious.MvvmCross.Binding.Attributes;
using Zenvimex.Core;
using System.Collections.Generic;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// A Leanback vertical grid whose adapter must be an IMvxRecyclerAdapter. The pass-through
	/// properties below throw NullReferenceException if no such adapter is set.
	/// </summary>
	public abstract class BaseVerticalCarouselGridView
		: VerticalGridView
	{
		protected ShadowOverlayHelper _shadowOverlayHelper;

		protected BaseVerticalCarouselGridView(
			System.IntPtr javaReference,
			Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }

		public BaseVerticalCarouselGridView(
			Context context,
			IAttributeSet attrs,
			int defStyle)
			: base(context, attrs, defStyle)
		{ }

		public IMvxRecyclerAdapter Adapter
		{
			// This returns null when the adapter is missing or is of another type.
			get { return GetAdapter() as IMvxRecyclerAdapter; }
		}

		[MvxSetToNullAfterBinding]
		public new IEnumerable ItemsSource
		{
			get { return Adapter.ItemsSource; }
			set
			{
				// Subclasses are given the new source before the adapter receives it.
				WillChangeItemsSource(value);
				Adapter.ItemsSource = value;
				// Runs after the source is assigned, so that the selected tile in the new data is
				// restored.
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
		/// The adapter receives the helper before the parent is prepared for shadows.
		/// PrepareParentForShadow needs this view to be a ViewGroup.
		/// </summary>
		protected virtual void CreateShadowHelper(
			Context context,
			BaseCarouselAdapter adapter)
		{
			// Initialize a ShadowOverlayHelper to generate shadow
			// behind the card items.
			// Supports shadow (on API > 21) via elevation,
			// and emulated shadow (API < 21) via nine-patch drawables.
			_shadowOverlayHelper = new ShadowOverlayHelper.Builder()
				.NeedsShadow(true)
				.NeedsRoundedCorner(false)
				.PreferZOrder(false)
				.Options(new ShadowOverlayHelper.Options())
				.Build(context);

			adapter.SetShadowHelper(_shadowOverlayHelper);

			// Preparing shadow requires the parent view being a ViewGroup.
			_shadowOverlayHelper.PrepareParentForShadow(this);
		}

		protected virtual void WillChangeItemsSource(
			IEnumerable itemsSource)
		{
		}

		protected virtual void UpdateSelectedPosition()
		{
			if (Adapter.ItemsSource is IEnumerable<CarouselTileViewModel>)
			{
				var source = this.Adapter.ItemsSource as IEnumerable<CarouselTileViewModel>;
				var index = this.GetSelectedIndex(source);

				// NOTE: There are some weird issues here with the VerticalGridView losing focus.
				// This could be caused by the listview attempting to modify the size of its ancestor
				// groups when the heights of the items are calculated. If this was to be wrapped in a 
				// vertical linear layout, things would likely snap back.

				// SetSelectedPosition, is generating ChildFocusCleared events. We're not certain if selection is
				// being dropped in this scenario, or its backing dataset - in either case we're indirectly causing
				// this vertical grid to lose the back key event, and push the application in the background.

				if (index > -1)
					this.PostDelayed(() => this.SetSelectedPosition(index, null), 100);
			}
		}

		/// <summary>
		/// Returns the index of the first tile whose Selected is true, or -1 if none is selected,
		/// the sequence is empty, or the source is not made of CarouselTileViewModel. For example,
		/// with flags [false, true, true] it returns 1.
		/// </summary>
		protected virtual int GetSelectedIndex(IEnumerable source)
		{
			if (source is IEnumerable<CarouselTileViewModel>)
			{
				var items = (source as IEnumerable<CarouselTileViewModel>);
				var selectedIndex = -1;
				var i = 0;

				foreach (var item in items)
				{
					if (item.Selected)
					{
						selectedIndex = i;
						break;
					}

					i++;
				}

				return selectedIndex;
			}

			return -1;
		}
	}
}
