// Stand-in for Xamarin.Android's Android.Widget layouts: FrameLayout, LinearLayout, RelativeLayout
// and ScrollView with their layout parameters (gravity, weight, relative rules, margins) kept as given.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Gravity = ParseGravity(attrs?.GetAttributeValue(Resources.AndroidNamespace, "layout_gravity"));
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Orientation = attrs?.GetAttributeValue(Resources.AndroidNamespace, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            WeightSum = attrs?.GetAttributeFloatValue(Resources.AndroidNamespace, "weightSum", -1f) ?? -1f;
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        public float WeightSum { get; set; } = -1f;

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal
            ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Weight = attrs?.GetAttributeFloatValue(Resources.AndroidNamespace, "layout_weight", 0f) ?? 0f;
                Gravity = ParseGravity(attrs?.GetAttributeValue(Resources.AndroidNamespace, "layout_gravity"));
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21,
    }

    public partial class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        /// <summary>
        /// Margins and the relative rules (each rule: true, or the id of the view it refers to).
        /// </summary>
        public new partial class LayoutParams : MarginLayoutParams
        {
            readonly int[] _rules = new int[22];

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams other)
                {
                    Array.Copy(other._rules, _rules, _rules.Length);
                }
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                foreach (LayoutRules rule in Enum.GetValues(typeof(LayoutRules)))
                {
                    var text = rule.ToString();
                    var name = text.EndsWith("Of", StringComparison.Ordinal) ? "layout_to" + text : "layout_" + char.ToLowerInvariant(text[0]) + text.Substring(1);
                    var value = attrs?.GetAttributeValue(Resources.AndroidNamespace, name);
                    if (value != null)
                    {
                        _rules[(int)rule] = value == "true" ? True : value == "false" ? 0 : Resources.ReferenceId(value);
                    }
                }
            }

            public void AddRule(LayoutRules verb) => _rules[(int)verb] = True;

            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;

            public void RemoveRule(LayoutRules verb) => _rules[(int)verb] = 0;

            public int GetRule(LayoutRules verb) => _rules[(int)verb];

            /// <summary>
            /// This stub returns a copy of the rules, so changes to the returned array do not reach
            /// the parameters; Android returns the parameters' own array.
            /// </summary>
            public int[] GetRules() => (int[])_rules.Clone();
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This stub jumps straight to the position, with no animation, unlike Android.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        /// <summary>
        /// On Android, Down scrolls to the bottom and the result tells whether the focus moved; in
        /// this stub only Up moves, to the top, Down leaves the scroll position unchanged, and the
        /// result is always true.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction)
        {
            ScrollTo(ScrollX, direction == FocusSearchDirection.Up ? 0 : ScrollY);
            return true;
        }
    }
}
