// Part of the Android host (see Host.cs): the user drags a list with a finger and lets go.
using Android.Support.V7.Widget;

namespace AndroidHost
{
    public sealed partial class Host
    {
        void Scroll(string idName)
        {
            var list = FindShown(idName, true) as RecyclerView ?? throw new CommandException("no visible list \"" + idName + "\"");
            list.DragAndRelease();
        }
    }
}
