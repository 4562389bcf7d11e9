/*
 * Item decoration that adds the configured bottom space under the last item of a RecyclerView and
 * sets zero bottom offset for every other item.
 */
using Android.Views;
using Android.Graphics;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
    public class CarouselSpacer : RecyclerView.ItemDecoration
    {
        private int _lastBottomSpace;
        
        public CarouselSpacer(int lastBottomSpace)
        {
            _lastBottomSpace = lastBottomSpace;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildLayoutPosition(view);
            var itemCount = parent.GetLayoutManager().ItemCount;
            // With 5 items, only layout position 4 gets the extra bottom space.
            if (position == (itemCount - 1))
            {
                outRect.Bottom = _lastBottomSpace;
                return;
            }
            outRect.Bottom = 0;
        }
    }
    
}
