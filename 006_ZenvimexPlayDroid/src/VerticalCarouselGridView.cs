/*
 * Provides a vertical leanback grid of carousel tiles whose adapter is chosen and configured from
 * XML attributes, with an infinite-scroll option. Tile focus changes are folded into a single
 * grid-level focus state. A gain is reported at once, while a loss is checked after a post, so
 * moving between tiles inside the grid raises no loss event.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselGridView")]
    public class VerticalCarouselGridView: BaseVerticalCarouselGridView
    {
        #region Events

        public event EventHandler<OnFocusChangeEventArgs> OnFocusChange;

        #endregion

        #region Fields

        private OnFocusChangeListener _focusChangeListener;
        /// <summary>
        /// True from the first tile gaining focus until the posted check finds that focus has left
        /// the grid.
        /// </summary>
        private bool _hasFocus = false;
        private SelectionViewHolderListener _selectionListener;

        #endregion

        #region Constructors

        protected VerticalCarouselGridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public VerticalCarouselGridView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public VerticalCarouselGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            bool infiniteScroll = false;
            float focusScale = 0;
            int resId = 0;
            bool tileMode = true;
            bool useShadow = false;
            bool useOnFocusListener = false;

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.VerticalCarouselGridView);

            try
            {
                // Index 5 is infinite scroll; indices 0 to 4 hold the focus scale, item layout,
                // tile mode, focus listener and shadow flags.
                infiniteScroll = typedArray.GetBoolean(5, false);
                focusScale = typedArray.GetFloat(0, 0);
                resId = typedArray.GetResourceId(1, 0);
                tileMode = typedArray.GetBoolean(2, true);
                useShadow = typedArray.GetBoolean(4, false);
                useOnFocusListener = typedArray.GetBoolean(3, false);
            }
            finally
            {
                typedArray.Recycle();
            }

            // find/create adapter
            BaseCarouselAdapter adapter = null;

            // Infinite scroll wins over tile mode, and every branch uses SimpleTemplateSelector
            // with the attribute's layout id.
            if (infiniteScroll)
            {
                adapter = new MvxInfiniteCarouselAdapter(new SimpleTemplateSelector(resId));
            }
            else if (tileMode)
            {
                adapter = new MvxCarouselItemAdapter(new SimpleTemplateSelector(resId));
            }
            else
            {
                adapter = new CarouselItemAdapter(new SimpleTemplateSelector(resId));
            }

            if (focusScale > 0)
            {
                adapter.SetFocusScale(focusScale);
            }

            if (useOnFocusListener)
            {
                _focusChangeListener = new OnFocusChangeListener(HandleFocusChange);
                adapter.SetFocusChangeListener(_focusChangeListener);
            }

            if (useShadow)
            {
                CreateShadowHelper(context, adapter);
            }

            SetAdapter(adapter);
        }

        #endregion

        #region Methods

        private void HandleFocusChange(View arg1, bool arg2)
        {
            var viewHolder = GetChildViewHolder(arg1);
            if (!arg2)
            {
                // A tile losing focus only reports once focus has left the grid.
                var lostPos = viewHolder.AdapterPosition;
                // Posting defers the check until the focus move completes. For example, moving
                // from tile 2 to tile 3 posts a check. Tile 3's gain raises nothing because
                // _hasFocus is already true, and the check then sees HasFocus true. If tile 3
                // later loses focus to a view outside the grid, the check sees HasFocus false and
                // reports false with position 3.
                Post(() =>
                {
                    if (!HasFocus && _hasFocus)
                    {
                        _hasFocus = false;
                        OnFocusChange?.Invoke(this, new OnFocusChangeEventArgs(false, lostPos));
                    }
                });
            }
            else if (OnFocusChange != null && _hasFocus != arg2)
            {
                var pos = viewHolder.AdapterPosition;
                OnFocusChange(this, new OnFocusChangeEventArgs(arg2, pos));
            }

            // A loss never clears the flag here; only the posted check does.
            _hasFocus = _hasFocus || arg2;

            if (viewHolder is IFocusViewHolder)
            {
                (viewHolder as IFocusViewHolder).SetFocus(arg2);
            }
        }

        public override void SetOnChildViewHolderSelectedListener(OnChildViewHolderSelectedListener listener)
        {
            // A SelectionViewHolderListener is kept in a field, and every listener of any type is
            // still passed to the base.
            if (listener is SelectionViewHolderListener)
            {
                _selectionListener = listener as SelectionViewHolderListener;
            }

            base.SetOnChildViewHolderSelectedListener(listener);
        }

        #endregion
    }
}
