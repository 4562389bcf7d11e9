// Stand-in only (no Xamarin.Android counterpart): what a host reads of an activity to show its
// screen, as a device's window shows it.
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public partial class Activity
    {
        /// <summary>
        /// The fragments added to this activity (framework and support) and, after each, its child
        /// fragments, leaving out the hidden and detached ones; each with its depth (0 for the
        /// activity's own).
        /// </summary>
        public IReadOnlyList<KeyValuePair<Java.Lang.Object, int>> ShownFragments
        {
            get
            {
                var shown = new List<KeyValuePair<Java.Lang.Object, int>>();
                Collect(FragmentStores, 0, shown);
                return shown;
            }
        }

        static void Collect(IEnumerable<FragmentStore> stores, int depth, List<KeyValuePair<Java.Lang.Object, int>> shown)
        {
            foreach (var fragment in stores.SelectMany(s => s.Added).Where(f => !f.Hidden && !f.Detached && !f.Removing))
            {
                shown.Add(new KeyValuePair<Java.Lang.Object, int>((Java.Lang.Object)fragment, depth));
                if (fragment.ChildStore != null)
                {
                    Collect(new[] { fragment.ChildStore }, depth + 1, shown);
                }
            }
        }
    }
}
