/*
 * Item decoration for VerticalCarouselItemGridView that puts the top space above every item of the
 * first row and the bottom space below every item of the last row. In any other RecyclerView it
 * sets zero top and bottom offsets.
 */
using Android.Views;
using Android.Graphics;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
    public class GridItemSpacer : RecyclerView.ItemDecoration
    {
        private int _topSpace;
        private int _bottomSpace;

        public GridItemSpacer(int topSpace, int bottomSpace)
        {
            _topSpace = topSpace;
            _bottomSpace = bottomSpace;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildLayoutPosition(view);
            var itemCount = parent.GetLayoutManager().ItemCount;

            if (parent is VerticalCarouselItemGridView)
            {
                // TopSpace
                var columns = (parent as VerticalCarouselItemGridView).Columns;
                if (position < columns)
                {
                    outRect.Top = _topSpace;
                }else{
                    outRect.Top = 0;
                }

                // Bottom Space
                var rowCount = itemCount % columns;
                if (rowCount == 0)
                {
                    rowCount = columns;
                }
                if (position >= (itemCount - rowCount))
                {
                    outRect.Bottom = _bottomSpace;
                }else{
                    outRect.Bottom = 0;
                }
            }else{
                outRect.Top = 0;
                outRect.Bottom = 0;
            }
        }

    }
}
