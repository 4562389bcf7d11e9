/*
 * Collects every descendant of a view group breadth-first and finds the first selected one.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Views;

namespace Zenvimex.Play.Droid
{
    public static class ViewGroupExtensions
    {
        /// <summary>
        /// Returns null when no descendant is selected. A selected view nested deeper loses to one
        /// higher up the tree.
        /// </summary>
        public static View GetSelectedChild(this ViewGroup vg)
        {
            return vg.GetAllChildren().FirstOrDefault(arg => arg.Selected);
        }

        /// <summary>
        /// Works through a queue level by level and leaves out the root itself. For a root with
        /// children A and B, where A holds A1, the result is [A, B, A1].
        /// </summary>
        public static List<View> GetAllChildren(this ViewGroup vg)
        {
            List<View> allChildren = new List<View>();

            List<View> itemsToRecurse = new List<View>();
            itemsToRecurse.Add(vg);

            while (itemsToRecurse.Count != 0)
            {
                View v = itemsToRecurse[0];
                itemsToRecurse.RemoveAt(0);
                if (v != vg)
                {
                    allChildren.Add(v);
                }

                if (v is ViewGroup)
                {
                    ViewGroup recurseVG = (ViewGroup)v;
                    int count = recurseVG.ChildCount;
                    for (int i = 0; i < count; i++)
                    {
                        itemsToRecurse.Add(recurseVG.GetChildAt(i));
                    }
                }
            }
            return allChildren;
        }
    }
}
