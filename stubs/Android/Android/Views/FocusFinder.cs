// Stand-in for Xamarin.Android's Android.Views.FocusFinder: finds the focusable view nearest to the
// focused one in a direction, by where the window lays the views out. The stand-in draws nothing, so
// the finder lays the tree out itself, on the screen, from the views' layout parameters (sizes,
// weights, relative rules): linear layouts along their orientation, relative layouts by their rules,
// a recycler view's items along its layout manager, other groups' children over each other, and a
// view that wraps its content one touch target (48 dp) wide and high.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Widget;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Android.Views
{
    public partial class FocusFinder : Java.Lang.Object
    {
        const int Unbounded = 1 << 20;

        public static FocusFinder Instance { get; } = new FocusFinder();

        /// <summary>
        /// The focusable view of the root's tree nearest to the focused one in the direction (up,
        /// down, left or right), a view in the focused one's beam before any other; null when none
        /// lies that way.
        /// </summary>
        public View FindNextFocus(ViewGroup root, View focused, FocusSearchDirection direction)
        {
            var frames = new Dictionary<View, Rect>();
            var metrics = root.Resources.DisplayMetrics;
            Place(root, 0, 0, metrics.WidthPixels, metrics.HeightPixels, frames);
            // A null focus gives null here, while Android's FocusFinder starts from a corner of
            // the root (top left for down and right, bottom right for up and left) and still finds
            // a view.
            if (focused == null || !frames.TryGetValue(focused, out var from))
            {
                return null;
            }

            var focusables = new List<View>();
            root.AddFocusables(focusables);
            // A view in the beam always sorts first here. Android's FocusFinder lets it win that
            // way for left and right, but for up or down only when its near edge is closer than
            // the other view's far edge.
            return focusables
                .Where(view => view != focused && frames.ContainsKey(view) && IsCandidate(from, frames[view], direction))
                .OrderBy(view => InBeam(from, frames[view], direction) ? 0 : 1)
                .ThenBy(view => Distance(from, frames[view], direction))
                .FirstOrDefault();
        }

        static bool IsCandidate(Rect src, Rect dest, FocusSearchDirection direction)
        {
            switch (direction)
            {
                case FocusSearchDirection.Left: return (src.Right > dest.Right || src.Left >= dest.Right) && src.Left > dest.Left;
                case FocusSearchDirection.Right: return (src.Left < dest.Left || src.Right <= dest.Left) && src.Right < dest.Right;
                case FocusSearchDirection.Up: return (src.Bottom > dest.Bottom || src.Top >= dest.Bottom) && src.Top > dest.Top;
                case FocusSearchDirection.Down: return (src.Top < dest.Top || src.Bottom <= dest.Top) && src.Bottom < dest.Bottom;
                // Forward, backward and other directions give no candidate, so the search returns
                // null, while Android's FocusFinder walks the focusables in order for forward and
                // backward.
                default: return false;
            }
        }

        /// <summary>Whether the view lies across the focused one's path (overlaps it sideways).</summary>
        static bool InBeam(Rect src, Rect dest, FocusSearchDirection direction)
        {
            return direction == FocusSearchDirection.Left || direction == FocusSearchDirection.Right
                ? dest.Bottom > src.Top && dest.Top < src.Bottom
                : dest.Right > src.Left && dest.Left < src.Right;
        }

        /// <summary>The distance along the direction, weighted 13 to 1 over the distance across it.</summary>
        static long Distance(Rect src, Rect dest, FocusSearchDirection direction)
        {
            long major, minor;
            switch (direction)
            {
                case FocusSearchDirection.Left: major = src.Left - dest.Right; break;
                case FocusSearchDirection.Right: major = dest.Left - src.Right; break;
                case FocusSearchDirection.Up: major = src.Top - dest.Bottom; break;
                default: major = dest.Top - src.Bottom; break;
            }

            minor = direction == FocusSearchDirection.Left || direction == FocusSearchDirection.Right
                ? (src.Top + src.Bottom) / 2 - (dest.Top + dest.Bottom) / 2
                : (src.Left + src.Right) / 2 - (dest.Left + dest.Right) / 2;
            major = Math.Max(0, major);
            return 13 * major * major + minor * minor;
        }

        static void Place(View view, int x, int y, int width, int height, Dictionary<View, Rect> frames)
        {
            // Padding, margins, gravity and scrolling are never read in these frames, while
            // Android's layouts take them into where a view sits.
            frames[view] = new Rect(x, y, x + width, y + height);
            if (view is ViewGroup group)
            {
                Arrange(group, (width, true), (height, true), frames, x, y);
            }
        }

        /// <summary>
        /// The size that a view takes within a width and a height, each exact or at most.
        /// </summary>
        static (int Width, int Height) Measure(View view, (int Size, bool Exact) width, (int Size, bool Exact) height)
        {
            if (width.Exact && height.Exact)
            {
                return (width.Size, height.Size);
            }

            var cell = (int)(48 * view.Resources.DisplayMetrics.Density);
            var content = view is ViewGroup group ? Arrange(group, width, height, null, 0, 0) : (Width: cell, Height: cell);
            return (width.Exact ? width.Size : Math.Min(content.Width, width.Size), height.Exact ? height.Size : Math.Min(content.Height, height.Size));
        }

        /// <summary>A child's width or height within its parent's, as its layout parameters ask.</summary>
        static (int Size, bool Exact) ChildSpec((int Size, bool Exact) parent, int dimension)
        {
            return dimension >= 0 ? (dimension, true) : dimension == ViewGroup.LayoutParams.MatchParent ? parent : (parent.Size, false);
        }

        /// <summary>
        /// Sizes the group's shown children and, with frames, places them; gives what they take.
        /// </summary>
        static (int Width, int Height) Arrange(ViewGroup group, (int Size, bool Exact) width, (int Size, bool Exact) height, Dictionary<View, Rect> frames, int x, int y)
        {
            var children = Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).Where(child => child.Visibility != ViewStates.Gone).ToList();
            switch (group)
            {
                case LinearLayout linear:
                    return ArrangeLine(linear, children, linear.Orientation == Orientation.Horizontal, width, height, frames, x, y);
                case RecyclerView list:
                    return ArrangeItems(list, children, width, height, frames, x, y);
                case RelativeLayout relative:
                    return ArrangeRelative(children, width, height, frames, x, y);
            }

            var extent = (Width: 0, Height: 0);
            foreach (var child in children)
            {
                var size = Measure(child, ChildSpec(width, Dimension(child, true)), group is ScrollView ? (Unbounded, false) : ChildSpec(height, Dimension(child, false)));
                extent = (Math.Max(extent.Width, size.Width), Math.Max(extent.Height, size.Height));
                if (frames != null)
                {
                    Place(child, x, y, size.Width, size.Height, frames);
                }
            }

            return extent;
        }

        static int Dimension(View view, bool horizontal)
        {
            var parameters = view.LayoutParameters;
            return parameters == null ? ViewGroup.LayoutParams.WrapContent : horizontal ? parameters.Width : parameters.Height;
        }

        /// <summary>A linear layout: its children one after another, the weighted ones sharing the space left.</summary>
        static (int Width, int Height) ArrangeLine(LinearLayout linear, List<View> children, bool horizontal, (int Size, bool Exact) width, (int Size, bool Exact) height, Dictionary<View, Rect> frames, int x, int y)
        {
            var main = horizontal ? width : height;
            var cross = horizontal ? height : width;
            var sizes = new (int Main, int Cross)[children.Count];
            float Weight(View child) => (child.LayoutParameters as LinearLayout.LayoutParams)?.Weight ?? 0f;
            (int Main, int Cross) MeasureChild(View child, (int Size, bool Exact) along)
            {
                var across = ChildSpec(cross, Dimension(child, !horizontal));
                var size = horizontal ? Measure(child, along, across) : Measure(child, across, along);
                return horizontal ? (size.Width, size.Height) : (size.Height, size.Width);
            }

            var used = 0;
            for (var i = 0; i < children.Count; i++)
            {
                if (Weight(children[i]) <= 0 || !main.Exact)
                {
                    sizes[i] = MeasureChild(children[i], ChildSpec((Math.Max(0, main.Size - used), main.Exact), Dimension(children[i], horizontal)));
                    used += sizes[i].Main;
                }
            }

            var weights = linear.WeightSum > 0 ? linear.WeightSum : children.Sum(Weight);
            var left = Math.Max(0, main.Size - used);
            for (var i = 0; i < children.Count; i++)
            {
                if (Weight(children[i]) > 0 && main.Exact)
                {
                    sizes[i] = MeasureChild(children[i], ((int)(left * Weight(children[i]) / weights), true));
                }
            }

            var offset = 0;
            for (var i = 0; i < children.Count; i++)
            {
                if (frames != null)
                {
                    if (horizontal)
                    {
                        Place(children[i], x + offset, y, sizes[i].Main, sizes[i].Cross, frames);
                    }
                    else
                    {
                        Place(children[i], x, y + offset, sizes[i].Cross, sizes[i].Main, frames);
                    }
                }

                offset += sizes[i].Main;
            }

            var thickness = sizes.Select(size => size.Cross).DefaultIfEmpty(0).Max();
            return horizontal ? (offset, thickness) : (thickness, offset);
        }

        /// <summary>A recycler view: its items in adapter order along its layout manager, a line of spans at a time.</summary>
        static (int Width, int Height) ArrangeItems(RecyclerView list, List<View> children, (int Size, bool Exact) width, (int Size, bool Exact) height, Dictionary<View, Rect> frames, int x, int y)
        {
            var manager = list.GetLayoutManager();
            var horizontal = manager?.CanScrollHorizontally() == true;
            var spans = Math.Max(1, manager is Android.Support.V17.Leanback.Widget.GridLayoutManager grid ? grid.NumRows
                : manager is Android.Support.V7.Widget.GridLayoutManager spanned ? spanned.SpanCount : 1);
            var cross = horizontal ? height : width;
            var slot = (cross.Size / spans, cross.Exact);
            var items = children.OrderBy(child => list.GetChildAdapterPosition(child)).ToList();
            int offset = 0, thickness = 0;
            for (var line = 0; line * spans < items.Count; line++)
            {
                int depth = 0, across = 0;
                foreach (var item in items.Skip(line * spans).Take(spans))
                {
                    var size = horizontal
                        ? Measure(item, ChildSpec((Unbounded, false), Dimension(item, true)), ChildSpec(slot, Dimension(item, false)))
                        : Measure(item, ChildSpec(slot, Dimension(item, true)), ChildSpec((Unbounded, false), Dimension(item, false)));
                    if (frames != null)
                    {
                        Place(item, horizontal ? x + offset : x + across, horizontal ? y + across : y + offset, size.Width, size.Height, frames);
                    }

                    depth = Math.Max(depth, horizontal ? size.Width : size.Height);
                    across += horizontal ? size.Height : size.Width;
                }

                offset += depth;
                thickness = Math.Max(thickness, across);
            }

            return horizontal ? (offset, thickness) : (thickness, offset);
        }

        /// <summary>A relative layout: each child by its rules, against the parent or siblings placed before it.</summary>
        static (int Width, int Height) ArrangeRelative(List<View> children, (int Size, bool Exact) width, (int Size, bool Exact) height, Dictionary<View, Rect> frames, int x, int y)
        {
            var placed = new Dictionary<int, Rect>();
            var extent = (Width: 0, Height: 0);
            foreach (var child in children)
            {
                var rules = (child.LayoutParameters as RelativeLayout.LayoutParams)?.GetRules() ?? new int[22];
                Rect Sibling(LayoutRules rule) => rules[(int)rule] > 0 && placed.TryGetValue(rules[(int)rule], out var rect) ? rect : null;
                bool Set(LayoutRules rule) => rules[(int)rule] == RelativeLayout.True;
                var left = Sibling(LayoutRules.RightOf)?.Right ?? Sibling(LayoutRules.AlignLeft)?.Left ?? 0;
                var top = Sibling(LayoutRules.Below)?.Bottom ?? Sibling(LayoutRules.AlignTop)?.Top ?? 0;
                var size = Measure(child, ChildSpec((Math.Max(0, width.Size - left), width.Exact), Dimension(child, true)),
                    ChildSpec((Math.Max(0, height.Size - top), height.Exact), Dimension(child, false)));
                left = Sibling(LayoutRules.LeftOf) is Rect before ? before.Left - size.Width
                    : Sibling(LayoutRules.AlignRight) is Rect right ? right.Right - size.Width
                    : Set(LayoutRules.AlignParentRight) || Set(LayoutRules.AlignParentEnd) ? width.Size - size.Width
                    : Set(LayoutRules.CenterInParent) || Set(LayoutRules.CenterHorizontal) ? (width.Size - size.Width) / 2 : left;
                top = Sibling(LayoutRules.Above) is Rect above ? above.Top - size.Height
                    : Sibling(LayoutRules.AlignBottom) is Rect bottom ? bottom.Bottom - size.Height
                    : Set(LayoutRules.AlignParentBottom) ? height.Size - size.Height
                    : Set(LayoutRules.CenterInParent) || Set(LayoutRules.CenterVertical) ? (height.Size - size.Height) / 2 : top;
                if (child.Id != View.NoId)
                {
                    placed[child.Id] = new Rect(left, top, left + size.Width, top + size.Height);
                }

                if (frames != null)
                {
                    Place(child, x + left, y + top, size.Width, size.Height, frames);
                }

                extent = (Math.Max(extent.Width, left + size.Width), Math.Max(extent.Height, top + size.Height));
            }

            return extent;
        }
    }
}
