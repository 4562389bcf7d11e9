/*
 * A Leanback horizontal grid that shows carousel items through an MvvmCross-bindable adapter. It
 * configures that adapter from XML attributes when constructed: item template, focus scale,
 * shadows and focus tracking. The binding properties at the end only forward to the adapter. Item
 * focus callbacks arrive at HandleFocusChange, which raises OnFocusChange and tells focus-aware
 * view holders about the change.
 */
using System;
using System.Collections;

using Android.Content;
using Android.Runtime;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;

using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.HorizontalCarouselGridView")]
    public class HorizontalCarouselGridView : HorizontalGridView
    {
        /// <summary>
        /// Used as the initial prefetch count, so about one screen's worth of items is prepared
        /// ahead.
        /// </summary>
        public const int ESTIMATED_NUMBER_VISIBLE_ITEMS = 6;

        private OnFocusChangeListener _focusChangeListener;

        /// <summary>
        /// Last focus state reported by any item. It is one flag for the whole grid, not one per
        /// item.
        /// </summary>
        private bool _hasFocus;

        private ShadowOverlayHelper _shadowOverlayHelper;

        #region Constructors

        protected HorizontalCarouselGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        public HorizontalCarouselGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        { }

        /// <summary>
        /// The item template id comes first from the MvvmCross list attributes. A zero id means no
        /// template was given, so the carousel tile selector picks a layout per item.
        /// </summary>
        public HorizontalCarouselGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            int itemTemplateId = 0;

            float focusScale = 0;
            bool useDefaultAdapter = true;
            bool useShadows = false;
            bool useFocusChange = false;

            itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);

            // The TypedArray must be recycled once read, which the finally block does even if a
            // read throws.
            var basegridview = context.ObtainStyledAttributes(attrs, Resource.Styleable.BaseGridView);

            try
            {
                focusScale = basegridview.GetFloat(Resource.Styleable.BaseGridView_focusScale, 0f);
                // When this is false, the grid uses CarouselItemAdapter instead of
                // PhxCatalogItemAdapter. Both adapters get the same template choice.
                useDefaultAdapter = basegridview.GetBoolean(Resource.Styleable.BaseGridView_isCatalogItemAdapter, true);
                useShadows = basegridview.GetBoolean(Resource.Styleable.BaseGridView_hasShadow, false);
                useFocusChange = basegridview.GetBoolean(Resource.Styleable.BaseGridView_setHasFocus, false);
            }
            finally
            {
                basegridview.Recycle();
            }

            PhxBaseCatalogAdapter adapter = null;

            if (useDefaultAdapter)
            {
                if (itemTemplateId == 0)
                {
                    adapter = new PhxCatalogItemAdapter(new CarouselTileItemTemplateSelector());
                }
                else
                {
                    adapter = new PhxCatalogItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId));
                }
            }
            else
            {
                if (itemTemplateId == 0)
                {
                    adapter = new CarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
                else
                {
                    adapter = new CarouselItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId));
                }
            }

            // The focus listener is only created when the setHasFocus attribute is true, so
            // without it OnFocusChange never fires.
            if (useFocusChange)
            {
                _focusChangeListener = new OnFocusChangeListener(HandleFocusChange);

                adapter.SetFocusChangeListener(_focusChangeListener);
            }

            // A focus scale of 0 or less, including the 0 default, leaves the adapter's own
            // scaling untouched.
            if (focusScale > 0)
            {
                adapter.SetFocusScale(focusScale);
            }

            if (useShadows)
            {
                _shadowOverlayHelper = new ShadowOverlayHelper.Builder()
                    .NeedsShadow(true)
                    .NeedsRoundedCorner(false)
                    .PreferZOrder(false)
                    .Options(new ShadowOverlayHelper.Options())
                    .Build(context);

                adapter.SetShadowHelper(_shadowOverlayHelper);

                // Child clipping is turned off so shadows drawn outside each item's bounds stay
                // visible.
                _shadowOverlayHelper.PrepareParentForShadow(this);
                this.SetClipChildren(false);
            }

            SetAdapter(adapter);
            InitialPrefetchItemCount = ESTIMATED_NUMBER_VISIBLE_ITEMS;
        }

        #endregion

        public event EventHandler<OnFocusChangeEventArgs> OnFocusChange;

        /// <summary>
        /// arg2 is the new focus state of item view arg1. The event fires only when that state
        /// differs from the last one seen. For example, two focus-gained callbacks in a row raise
        /// only one event.
        /// </summary>
        private void HandleFocusChange(Android.Views.View arg1, bool arg2)
        {
            var viewHolder = this.GetChildViewHolder(arg1);

            if (OnFocusChange != null && _hasFocus != arg2)
            {
                var index = viewHolder.AdapterPosition;
                OnFocusChange(this, new OnFocusChangeEventArgs(arg2, index));
            }

            // The stored state is updated even when no handler is attached, so a handler added
            // later compares against the real last state.
            _hasFocus = arg2;

            // Only view holders that implement the focus interface are told about the change. Any
            // other holder is skipped.
            if (viewHolder is IPhxFocusViewHolder)
            {
                (viewHolder as IPhxFocusViewHolder).SetFocus(arg2);
            }
        }

        #region Binding to MVVM
        /// <summary>
        /// Null when the grid's adapter does not implement IMvxRecyclerAdapter.
        /// </summary>
        public IMvxRecyclerAdapter Adapter => this.GetAdapter() as IMvxRecyclerAdapter;

        /// <summary>
        /// MvvmCross sets this property back to null when the binding is torn down.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get
            {
                return Adapter.ItemsSource;
            }
            set
            {
                Adapter.ItemsSource = value;
                // After new items are set, the selection moves back to the first item.
                this.SetSelectedPosition(0, null);
            }
        }

        public int ItemTemplateId
        {
            get => Adapter.ItemTemplateId;
            set => Adapter.ItemTemplateId = value;
        }

        public System.Windows.Input.ICommand ItemClick
        {
            get
            {
                return Adapter.ItemClick;
            }
            set
            {
                Adapter.ItemClick = value;
            }
        }

        public System.Windows.Input.ICommand ItemLongClick
        {
            get
            {
                return Adapter.ItemLongClick;
            }
            set
            {
                Adapter.ItemLongClick = value;
            }
        }
        #endregion
    }
}
