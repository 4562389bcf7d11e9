using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Hides the separator view (found by its id in each row) of a list's last row, and shows it in
    /// every other row, so the list ends without a line.
    /// </summary>
    public class DecoratorNoLastSeparator : RecyclerView.ItemDecoration
    {
        private readonly int _separatorId;

        public DecoratorNoLastSeparator(int separatorId)
        {
            _separatorId = separatorId;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var separator = view.FindViewById(_separatorId);
            if (separator == null)
            {
                return;
            }

            var position = parent.GetChildAdapterPosition(view);
            var last = position != RecyclerView.NoPosition && position == (parent.GetAdapter()?.ItemCount ?? 0) - 1;
            separator.Visibility = last ? ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
