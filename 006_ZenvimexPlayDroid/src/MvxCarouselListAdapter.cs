/*
 * Drives a vertical list of carousels with MvvmCross binding, one row per CarouselViewModel. The
 * adapter subscribes to each carousel's PropertyChanged so that a new Tiles value redraws just
 * that row. It hands click commands and attach and detach calls to the row holders. Item ids equal
 * positions and are declared stable.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Views;

using Cirrious.CrossCore;
using Cirrious.CrossCore.ExtensionMethods;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

using Zenvimex.Core;
using Cirrious.MvvmCross.Binding.Combiners;
using Cirrious.MvvmCross.Binding.ExtensionMethods;

namespace Zenvimex.Play.Droid
{
    public class MvxCarouselListAdapter : BaseCarouselAdapter
    {
        #region Constructors

        public MvxCarouselListAdapter() : base (new CarouselTemplateSelector())
        {
            HasStableIds = true;
        }

        #endregion

        #region Properties

        public override System.Collections.IEnumerable ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }

            set
            {
                // Handlers are removed from the old carousels before the new ones are hooked, so a
                // replaced source stops driving updates. Removal works because delegates over the
                // same method and instance compare equal. Every item must be a CarouselViewModel,
                // since the foreach cast throws otherwise. A carousel present in both sources ends
                // up with exactly one handler.
                if (ItemsSource != null)
                {
                    foreach (CarouselViewModel carousel in ItemsSource)
                    {
                        carousel.PropertyChanged -= new PropertyChangedEventHandler(CarouselViewModel_PropertyChanged);
                    }
                }

                if (value != null)
                {
                    foreach (CarouselViewModel carousel in value)
                    {
                        carousel.PropertyChanged += new PropertyChangedEventHandler(CarouselViewModel_PropertyChanged);
                    }
                }

                base.ItemsSource = value;
            }
        }

        #endregion

        #region Methods
        private void CarouselViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Tiles redraws the row; every other property change is ignored here.
            if (e.PropertyName == "Tiles")
            {
                if (sender is CarouselViewModel)
                {
                    CarouselChanged(sender as CarouselViewModel);
                }
            }
        }

        protected virtual void CarouselChanged(CarouselViewModel carousel)
        {
            // Rebinds the single row at the carousel's index in ItemsSource and leaves the other
            // rows untouched; subclasses may override this to react differently.
            NotifyItemChanged(ItemsSource.GetPosition(carousel));
        }

        /// <summary>
        /// The position serves as the id, so a row's id is its index in ItemsSource.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            Mvx.Trace("Creating ViewHolder for {0}", viewType);

            // Each holder gets a fresh binding context built from the parent's context and the
            // adapter's inflater.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflater);

            switch (viewType)
            {

                // View type 0 gets an EmptyViewHolder with no click commands; every other type
                // gets a CarouselViewHolder carrying the adapter's current ItemClick and
                // ItemLongClick.
                case 0://Template unknown, Empty
                    {
                        var emptyViewHolder = new EmptyViewHolder(InflateViewForHolder(parent, viewType, bindingContext), bindingContext);

                        OnViewHolderCreated(emptyViewHolder);
                        return emptyViewHolder;
                    }
                default:
                    var holder = new CarouselViewHolder(InflateViewForHolder(parent, viewType, bindingContext), bindingContext)
                    {
                        Click = ItemClick,
                        LongClick = ItemLongClick,
                    };

                    OnViewHolderCreated(holder);
                    return holder;
            }
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            // Only CarouselViewHolder rows are told about attach and detach; empty rows are
            // skipped.
            if (holder is CarouselViewHolder)
            {
                (holder as CarouselViewHolder).OnAttached();
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            if (holder is CarouselViewHolder)
            {
                (holder as CarouselViewHolder).OnDetached();
            }
        }

        #endregion
    }
}
