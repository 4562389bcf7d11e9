// Stand-in for the support RecyclerView (Android.Support.V7.Widget): the user's finger dragging the
// list and letting go, which the host plays (its scroll state goes to dragging, then to idle).
namespace Android.Support.V7.Widget
{
    public partial class RecyclerView
    {
        public void DragAndRelease()
        {
            SetScrollState(ScrollStateDragging);
            SetScrollState(ScrollStateIdle);
        }
    }
}
