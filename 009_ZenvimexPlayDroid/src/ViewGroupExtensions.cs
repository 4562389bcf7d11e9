/*
 * Breadth-first search over a view tree. GetAllChildren collects every descendant of the given
 * group level by level, leaving out the group itself. GetSelectedChild returns the first selected
 * view in that order, or null when none is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Zenvimex.Play.Droid
{
    public static class ViewGroupExtensions
    {
        public static View GetSelectedChild(this ViewGroup vg)
        {
            return vg.GetAllChildren().FirstOrDefault(arg => arg.Selected);
        }

        public static List<View> GetAllChildren(this ViewGroup vg)
        {
            var all = new List<View>();
            // A list used as a queue: RemoveAt(0) takes from the front and children join at the
            // back. For a root holding A (which holds A1) and B, the result is A, B, A1.
            var queue = new List<View> { vg };
            while (queue.Count != 0)
            {
                var i = queue[0];
                queue.RemoveAt(0);
                if (i != vg) all.Add(i);
                if (i is ViewGroup)
                {
                    var viewGroup = (ViewGroup)i;
                    var count = viewGroup.ChildCount;
                    for (var index = 0; index < count; index++)
                    {
                        queue.Add(viewGroup.GetChildAt(index));
                    }
                }
            }
            return all;
        }
    }
}
