/*
 * A Leanback vertical grid that picks, configures and installs its own adapter from XML attributes
 * while it is constructed. The constructor reads the list item template id and the BaseGridView
 * styled attributes, then chooses one of three adapter types and optionally gives it a focus
 * scale, a focus-change callback and a shadow helper before calling SetAdapter. When the focus
 * callback is wired, HandleFocusChange raises OnFocusChange and passes the focus state on to the
 * child's view holder. The SetOnChildViewHolderSelectedListener override keeps a reference to the
 * listener when it is a SelectionViewHolderListener.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselGridView")]
    public class VerticalCarouselGridView : BaseVerticalCarouselGridView
    {
        private OnFocusChangeListener _focusChangeListener;
        private bool _hasFocus = false;
        private SelectionViewHolderListener _selectionListener;

        public event EventHandler<OnFocusChangeEventArgs> OnFocusChange;

        protected VerticalCarouselGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        public VerticalCarouselGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public VerticalCarouselGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {

            bool isInfinite = false;
            float focusScale = 0.0f;
            var itemTemplateId = 0;
            bool isCatalogItemAdapter = true;

            bool hasFocus = false;
            bool HasShadow = false;

            itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);

            // The typed array is recycled in the finally block, so it is released even if reading
            // an attribute throws.
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.BaseGridView);
            try
            {
                isInfinite = typedArray.GetBoolean(Resource.Styleable.BaseGridView_infinite, false);
                focusScale = typedArray.GetFloat(Resource.Styleable.BaseGridView_focusScale, 0.0f);
                isCatalogItemAdapter = typedArray.GetBoolean(Resource.Styleable.BaseGridView_isCatalogItemAdapter, true);
                hasFocus = typedArray.GetBoolean(Resource.Styleable.BaseGridView_setHasFocus, false);
                HasShadow = typedArray.GetBoolean(Resource.Styleable.BaseGridView_hasShadow, false);

            }
            finally
            {
                typedArray.Recycle();
            }

            PhxBaseCatalogAdapter adapter = null;
            // Infinite takes priority: infinite=true with isCatalogItemAdapter=false still gives a
            // PhxInfiniteCatalogAdapter. CarouselItemAdapter is used only when both flags are
            // false.
            if (isInfinite)
            {
                adapter = new PhxInfiniteCatalogAdapter(new PhxSimpleTemplateSelector(itemTemplateId), null);
            }
            else if (isCatalogItemAdapter)
            {
                adapter = new PhxCatalogItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId), null);
            }
            else
            {
                adapter = new CarouselItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId));
            }

            // The attribute defaults to 0, so the adapter keeps its own focus scale unless a
            // positive value is given.
            if (focusScale > 0.0f)
            {
                adapter.SetFocusScale(focusScale);
            }
            // Without the setHasFocus attribute no listener is attached, so this view never raises
            // OnFocusChange.
            if (hasFocus)
            {
                _focusChangeListener = new OnFocusChangeListener(HandleFocusChange);
                adapter.SetFocusChangeListener(_focusChangeListener);
            }
            if (HasShadow)
            {
                CreateShadowHelper(context, adapter);
            }
            this.SetAdapter(adapter);
        }

        /// <summary>
        /// One flag is shared by all children. An event is raised only when the new state differs
        /// from the last state seen. For example, a gain reported while _hasFocus is already true
        /// raises nothing. The flag is updated even when nobody is subscribed.
        /// </summary>
        private void HandleFocusChange(View arg1, bool arg2)
        {
            RecyclerView.ViewHolder holder = this.GetChildViewHolder(arg1);
            
            if (OnFocusChange != null && _hasFocus != arg2)
            {
                int itemPosition = holder.AdapterPosition;
                OnFocusChange(this, new OnFocusChangeEventArgs(arg2, itemPosition));
            }
            _hasFocus = arg2;
            
            // The holder gets the state on every call, whether or not the event was raised.
            if (holder is IPhxFocusViewHolder)
            {
                (holder as IPhxFocusViewHolder).SetFocus(arg2);
            }
        }

        /// <summary>
        /// The listener is remembered only when it is a SelectionViewHolderListener. It is always
        /// passed on to the base.
        /// </summary>
        public override void SetOnChildViewHolderSelectedListener(OnChildViewHolderSelectedListener listener)
        {
            if (listener is SelectionViewHolderListener)
            {
                _selectionListener = listener as SelectionViewHolderListener;
            }
            base.SetOnChildViewHolderSelectedListener(listener);
        }

    }
}
