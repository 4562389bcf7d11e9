using System.Collections;
using System.Linq;
using MvvmCross.Binding.Droid.BindingContext;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A catalog row that wraps around: its tiles repeat <see cref="Rounds"/> times, so position p
    /// shows tile p modulo the number of tiles, and the row starts at the first tile of the middle
    /// round, from which the user can move either way.
    /// </summary>
    public class PhxInfiniteCatalogAdapter : PhxCatalogItemAdapter
    {
        public const int Rounds = 100;

        private RecyclerView _recyclerView;

        public PhxInfiniteCatalogAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector = null, IMvxAndroidBindingContext androidBindingContext = null)
            : base(templateSelector, viewHolderSelector, androidBindingContext)
        {
        }

        /// <summary>
        /// The number of distinct tiles.
        /// </summary>
        public int RealItemCount => ItemsSource?.Cast<object>().Count() ?? 0;

        public override int ItemCount => RealItemCount * Rounds;

        /// <summary>
        /// The position of the first tile of the middle round (0 when there are no tiles).
        /// </summary>
        public int StartPosition => RealItemCount * (Rounds / 2);

        public override object GetItem(int position)
        {
            return base.GetItem(position % RealItemCount);
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            _recyclerView = recyclerView;
            _recyclerView.ScrollToPosition(StartPosition);
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView = null;
            base.OnDetachedFromRecyclerView(recyclerView);
        }

        protected override void SetItemsSource(IEnumerable value)
        {
            base.SetItemsSource(value);
            _recyclerView?.ScrollToPosition(StartPosition);
        }
    }
}
