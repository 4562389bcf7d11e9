// Stand-in for the support library's percent layouts (Android.Support.Percent): a relative layout
// whose children's parameters carry their percent sizes (layout_widthPercent, layout_aspectRatio),
// kept as given.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Percent
{
    public partial class PercentRelativeLayout : RelativeLayout
    {
        public PercentRelativeLayout(Context context) : base(context)
        {
        }

        public PercentRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Children are never resized by their percentages here; the library's layout applies them
        /// to its children while measuring.
        /// </summary>
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        public new partial class LayoutParams : RelativeLayout.LayoutParams
        {
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                PercentLayoutInfo.WidthPercent = Percent(attrs, "layout_widthPercent");
                PercentLayoutInfo.AspectRatio = Percent(attrs, "layout_aspectRatio");
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public PercentLayoutHelper.PercentLayoutInfo PercentLayoutInfo { get; } = new PercentLayoutHelper.PercentLayoutInfo();

            static float Percent(IAttributeSet attrs, string name)
            {
                var value = attrs?.GetAttributeValue(Android.Content.Res.Resources.AppNamespace, name);
                // Only literal values ending in % are read, so a fraction resource reference gives
                // -1 here, where the library resolves it.
                return value != null && value.EndsWith("%") && float.TryParse(value.TrimEnd('%'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var percent) ? percent / 100f : -1f;
            }
        }
    }

    public partial class PercentLayoutHelper : Java.Lang.Object
    {
        public partial class PercentLayoutInfo : Java.Lang.Object
        {
            public float WidthPercent { get; set; } = -1f;

            public float AspectRatio { get; set; } = -1f;
        }
    }
}
