/*
 * Provides a horizontal leanback grid for one carousel row. It configures its own adapter from XML
 * attributes and exposes the adapter's items and commands as bindable properties. The constructor
 * reads the styleable values and picks an adapter and a template selector. It then applies the
 * focus scale, the focus listener and the shadow settings to the adapter before attaching it. Tile
 * focus changes go through HandleFocusChange, which raises OnFocusChange and tells focus-aware
 * holders whether they hold focus.
 */
using System;
using System.Collections;
using System.Windows.Input;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Attributes;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

using DallinEvans.MvvmCross.Droid.MvxRecyclerView;

using Zenvimex.Core;

using Java.Lang;

using JGI = Java.Util.Functions;

using Spanned = Android.Text.ISpanned;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.HorizontalCarouselGridView")]
    public class HorizontalCarouselGridView : HorizontalGridView
    {
        #region Events

        /// <summary>
        /// Raised with the focus state and the adapter position of the tile whose focus changed.
        /// </summary>
        public event EventHandler<OnFocusChangeEventArgs> OnFocusChange;

        #endregion

        #region Fields

        private OnFocusChangeListener _focusChangeListener;

        /// <summary>
        /// The last focus state recorded, used to suppress repeated events that carry the same
        /// value.
        /// </summary>
        private bool _hasFocus;

        private ShadowOverlayHelper _shadowOverlayHelper;

        #endregion

        #region Constructors

        protected HorizontalCarouselGridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public HorizontalCarouselGridView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public HorizontalCarouselGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            int resId = 0;
            float focusScale = 0;
            bool tileMode = true;
            bool useShadow = false;
            bool useOnFocusListener = false;

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.HorizontalCarouselGridView);

            try
            {
                // Styleable entries are read by index: 0 is the focus scale, 1 the item layout, 2
                // tile mode, 3 the focus listener and 4 the shadow.
                resId = typedArray.GetResourceId(1, 0);
                focusScale = typedArray.GetFloat(0, 0);
                tileMode = typedArray.GetBoolean(2, true);
                useShadow = typedArray.GetBoolean(4, false);
                useOnFocusListener = typedArray.GetBoolean(3, false);
            }
            finally
            {
                typedArray.Recycle();
            }

            BaseCarouselAdapter adapter = null;

            // Tile mode picks MvxCarouselItemAdapter, otherwise CarouselItemAdapter is used. In
            // both cases a layout id of 0 falls back to CarouselTileItemTemplateSelector, and any
            // other id uses that single layout for every item.
            if (tileMode)
            {
                if (resId == 0)
                {
                    adapter = new MvxCarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
                else
                {
                    adapter = new MvxCarouselItemAdapter(new SimpleTemplateSelector(resId));
                }
            }
            else
            {
                if (resId == 0)
                {
                    adapter = new CarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
                else
                {
                    adapter = new CarouselItemAdapter(new SimpleTemplateSelector(resId));
                }
            }

            if (useOnFocusListener)
            {
                _focusChangeListener = new OnFocusChangeListener(HandleFocusChange);
                adapter.SetFocusChangeListener(_focusChangeListener);
            }

            // A scale of 0, the attribute default, leaves the adapter at its built-in 1.09.
            if (focusScale > 0)
            {
                adapter.SetFocusScale(focusScale);
            }

            if (useShadow)
            {
                // The helper is built for a shadow only, with no rounded corners and no Z-order
                // preference, and the grid itself is then prepared to host the shadows.
                _shadowOverlayHelper = new ShadowOverlayHelper.Builder().NeedsShadow(true)
                    .NeedsRoundedCorner(false)
                    .PreferZOrder(false)
                    .Options(new ShadowOverlayHelper.Options())
                    .Build(context);

                adapter.SetShadowHelper(_shadowOverlayHelper);
                _shadowOverlayHelper.PrepareParentForShadow(this);
            }

            // All adapter settings are in place before the adapter is attached and starts creating
            // holders.
            SetAdapter(adapter);
        }

        #endregion

        #region Methods

        private void HandleFocusChange(View arg1, bool arg2)
        {
            // An event fires only when the state differs from the last recorded one, so repeated
            // calls with the same value raise nothing. _hasFocus is updated even when no handler
            // is attached, and focus-aware holders are told on every call.
            var viewHolder = GetChildViewHolder(arg1);
            if (OnFocusChange != null && _hasFocus != arg2)
            {
                var pos = viewHolder.AdapterPosition;
                OnFocusChange(this, new OnFocusChangeEventArgs(arg2, pos));
            }

            _hasFocus = arg2;

            if (viewHolder is IFocusViewHolder)
            {
                (viewHolder as IFocusViewHolder).SetFocus(arg2);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The forwarding properties below assume the attached adapter implements
        /// IMvxRecyclerAdapter; otherwise this returns null.
        /// </summary>
        public IMvxRecyclerAdapter Adapter
        {
            get
            {
                return GetAdapter() as IMvxRecyclerAdapter;
            }
        }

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
                // Each new source moves the selection back to the first tile.
                SetSelectedPosition(0, null);
            }
        }

        public int ItemTemplateId
        {
            get
            {
                return Adapter.ItemTemplateId;
            }
            set
            {
                Adapter.ItemTemplateId = value;
            }
        }

        public ICommand ItemClick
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

        public ICommand ItemLongClick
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
