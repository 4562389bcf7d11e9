/*
 * Adds vertical spacing around each carousel row in a RecyclerView.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace Zenvimex.Play.Droid
{
    public class CarouselSpacer: RecyclerView.ItemDecoration
    {
        public int RowSpacing { get; private set; }

        public CarouselSpacer(int rowSpacing)
        {
            RowSpacing = rowSpacing;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // Offset moves the rect by RowSpacing vertically, adding it to both the top and the
            // bottom inset of the item.
            outRect.Offset(0, RowSpacing);
        }
    }
}
