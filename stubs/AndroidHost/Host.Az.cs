// Part of the Android host (see Host.cs): a finger on a bar of labels (the A-Z jump bar of the Go
// app's on-demand list) over one of its labels.
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>
        /// Lays the bar out as the window would (along the screen's height for a column, its width
        /// for a row, shared equally by its children, as their equal weights ask) and puts the
        /// finger down and up on the centre of the child that shows the label; the bar gets the
        /// touch at that screen position.
        /// </summary>
        void Touch(string idName, string label)
        {
            var bar = FindShown(idName, true) as LinearLayout ?? throw new CommandException("no visible bar \"" + idName + "\"");
            var metrics = Process.DisplayMetrics;
            var column = bar.Orientation == Orientation.Vertical;
            var step = (column ? metrics.HeightPixels : metrics.WidthPixels) / bar.ChildCount;
            var children = Enumerable.Range(0, bar.ChildCount).Select(bar.GetChildAt).ToList();
            for (var i = 0; i < children.Count; i++)
            {
                if (column)
                {
                    children[i].Layout(0, i * step, metrics.WidthPixels, (i + 1) * step);
                }
                else
                {
                    children[i].Layout(i * step, 0, (i + 1) * step, metrics.HeightPixels);
                }
            }

            var child = children.FirstOrDefault(x => (x as TextView)?.Text == label) ?? throw new CommandException("no label \"" + label + "\" on \"" + idName + "\"");
            var location = new int[2];
            child.GetLocationOnScreen(location);
            var time = SystemClock.UptimeMillis();
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                bar.DispatchTouchEvent(MotionEvent.Obtain(time, time, action, location[0] + child.Width / 2f, location[1] + child.Height / 2f, 0));
            }
        }
    }
}
