using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Spacing of a row of tiles: the first tile starts <c>firstSpace</c> from the row's start, each
    /// later tile <c>itemSpace</c> after the one before; every tile has <c>top</c> above and
    /// <c>bottom</c> below it.
    /// </summary>
    public class PhxHorizontalCarouselItemSpacer : RecyclerView.ItemDecoration
    {
        private readonly int _firstSpace;
        private readonly int _itemSpace;
        private readonly int _top;
        private readonly int _bottom;

        public PhxHorizontalCarouselItemSpacer(int firstSpace, int itemSpace, int top, int bottom)
        {
            _firstSpace = firstSpace;
            _itemSpace = itemSpace;
            _top = top;
            _bottom = bottom;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            outRect.Left = parent.GetChildAdapterPosition(view) == 0 ? _firstSpace : _itemSpace;
            outRect.Top = _top;
            outRect.Bottom = _bottom;
        }
    }

    /// <summary>
    /// Spacing of a column of tiles: the first tile starts <c>firstSpace</c> from the top, each later
    /// tile <c>itemSpace</c> below the one before, the last has <c>lastSpace</c> below it; every tile
    /// has <c>left</c> and <c>right</c> beside it.
    /// </summary>
    public class PhxVerticalCarouselItemSpacer : RecyclerView.ItemDecoration
    {
        private readonly int _firstSpace;
        private readonly int _itemSpace;
        private readonly int _lastSpace;
        private readonly int _left;
        private readonly int _right;

        public PhxVerticalCarouselItemSpacer(int firstSpace, int itemSpace)
            : this(firstSpace, itemSpace, 0, 0, 0)
        {
        }

        public PhxVerticalCarouselItemSpacer(int firstSpace, int itemSpace, int lastSpace, int left, int right)
        {
            _firstSpace = firstSpace;
            _itemSpace = itemSpace;
            _lastSpace = lastSpace;
            _left = left;
            _right = right;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildAdapterPosition(view);
            outRect.Top = position == 0 ? _firstSpace : _itemSpace;
            outRect.Bottom = position == (parent.GetAdapter()?.ItemCount ?? 0) - 1 ? _lastSpace : 0;
            outRect.Left = _left;
            outRect.Right = _right;
        }
    }

    /// <summary>
    /// Spacing of a grid of tiles: <c>horizontalSpace</c> shared out on both sides of every tile,
    /// and <c>verticalSpace</c> below every tile.
    /// </summary>
    public class PhxGridCarouselItemSpacer : RecyclerView.ItemDecoration
    {
        private readonly int _horizontalSpace;
        private readonly int _verticalSpace;

        public PhxGridCarouselItemSpacer(int horizontalSpace, int verticalSpace)
        {
            _horizontalSpace = horizontalSpace;
            _verticalSpace = verticalSpace;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            outRect.Left = _horizontalSpace / 2;
            outRect.Right = _horizontalSpace - _horizontalSpace / 2;
            outRect.Bottom = _verticalSpace;
        }
    }
}
