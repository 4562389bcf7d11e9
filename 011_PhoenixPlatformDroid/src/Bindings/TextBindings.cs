using System.Linq;
using System.Text.RegularExpressions;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// "SW_FormattedText": the text view shows the bound formatted text (or string). With
    /// preserveFormattedText, rich text keeps its styling (a spannable text), and the clickable
    /// regions of a text (links in its copy, <c>&lt;a href="switch://username"&gt;username&lt;/a&gt;</c>)
    /// show their text and take taps, each selecting its region on the formatted text; without it,
    /// every text is shown as plain text.
    /// </summary>
    public class TextViewAndroidFormattedTextBinding : MvxAndroidTargetBinding<TextView, object>
    {
        private static readonly Regex ClickableRegion = new Regex("<a href=\"([^\"]*)\">(.*?)</a>");

        private readonly bool _preserveFormattedText;

        public TextViewAndroidFormattedTextBinding(TextView target, bool preserveFormattedText)
            : base(target)
        {
            _preserveFormattedText = preserveFormattedText;
        }

        protected override void SetValueImpl(TextView target, object value)
        {
            var text = AndroidFormattedStringConverter.PlainText(value);
            var regions = ClickableRegion.Matches(text);
            if (_preserveFormattedText && value is IFormattedText formatted && (formatted.IsRichText || regions.Count > 0))
            {
                var spannable = new SpannableString(ClickableRegion.Replace(text, "$2"));
                var removed = 0;
                foreach (Match region in regions)
                {
                    var start = region.Index - removed;
                    spannable.SetSpan(new ClickableRegionSpan(formatted, region.Groups[1].Value), start, start + region.Groups[2].Length, SpanTypes.ExclusiveExclusive);
                    removed += region.Length - region.Groups[2].Length;
                }

                target.SetText(spannable, TextView.BufferType.Spannable);
                if (regions.Count > 0)
                {
                    target.MovementMethod = LinkMovementMethod.Instance;
                }
            }
            else
            {
                target.Text = text;
            }
        }

        /// <summary>A clickable region of a formatted text: a tap selects it by its link.</summary>
        private class ClickableRegionSpan : ClickableSpan
        {
            private readonly IFormattedText _text;
            private readonly string _link;

            public ClickableRegionSpan(IFormattedText text, string link)
            {
                _text = text;
                _link = link;
            }

            public override void OnClick(View widget)
            {
                _text.SelectClickableRegion(_link);
            }
        }
    }

    /// <summary>
    /// "SW_Text": the text view shows the bound value's text (formatted text, a string or any
    /// value); null shows nothing.
    /// </summary>
    public class AndroidSimpleTextBinding : MvxAndroidTargetBinding<TextView, object>
    {
        public AndroidSimpleTextBinding(TextView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(TextView target, object value)
        {
            target.Text = AndroidFormattedStringConverter.PlainText(value);
        }
    }

    /// <summary>
    /// "SW_TextVisibility": like "SW_Text", and the view is gone while it has no text.
    /// </summary>
    public class AndroidTextWithVisibilityBinding : MvxAndroidTargetBinding<TextView, object>
    {
        public AndroidTextWithVisibilityBinding(TextView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(TextView target, object value)
        {
            var text = AndroidFormattedStringConverter.PlainText(value);
            target.Text = text;
            target.Visibility = text.Length == 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }

    /// <summary>
    /// "SW_TextSwitcher": a new text fades the old one out, then shows the new one fading in
    /// (<see cref="SwapFormattedTextRunnable"/>); the same text again changes nothing.
    /// </summary>
    public class AndroidTextSwitcherTextBinding : MvxAndroidTargetBinding<TextView, object>
    {
        public const long FadeOutDurationMs = 150;

        public AndroidTextSwitcherTextBinding(TextView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(TextView target, object value)
        {
            if (AndroidFormattedStringConverter.PlainText(value) == target.Text)
            {
                return;
            }

            target.Animate()
                  .Alpha(0f)
                  .SetDuration(FadeOutDurationMs)
                  .WithEndAction(new SwapFormattedTextRunnable(target, value ?? string.Empty))
                  .Start();
        }
    }

    /// <summary>
    /// "SW_TextColor": the text takes the bound colour (see <see cref="PhxViewStyleExtensions.TryGetGraphicsColor"/>).
    /// </summary>
    public class AndroidTextViewTextColorBinding : MvxAndroidTargetBinding<TextView, object>
    {
        public const string BindingName = "SW_TextColor";

        public AndroidTextViewTextColorBinding(TextView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(TextView target, object value)
        {
            if (PhxViewStyleExtensions.TryGetGraphicsColor(value, out var color))
            {
                target.SetTextColor(color);
            }
        }
    }

    /// <summary>
    /// "SW_Badge": the text view shows a tile's badge, its text in the badge's colours on the badge's
    /// background; it is gone while the badge is hidden or has no text.
    /// </summary>
    public class PhxTextViewBadgeBinding : MvxAndroidTargetBinding<TextView, PhxCatalogItemBadge>
    {
        public const string BindingName = "SW_Badge";

        public PhxTextViewBadgeBinding(TextView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(TextView target, PhxCatalogItemBadge value)
        {
            if (value == null || !value.Visible || string.IsNullOrEmpty(value.Text))
            {
                target.Visibility = ViewStates.Gone;
                return;
            }

            target.Text = value.Text;
            target.SetTextColor(value.TextColor.ToGraphicsColor());
            target.SetBackgroundColor(value.BackgroundColor.ToGraphicsColor());
            target.Visibility = ViewStates.Visible;
        }
    }

    /// <summary>
    /// "SW_Pin": the text view shows one mask character for each character of the bound PIN, so
    /// the digits typed are counted but not shown. The mask is the string resource given (a bullet
    /// when the app has no such string).
    /// </summary>
    public class PhxTextViewPinBinding : MvxAndroidTargetBinding<TextView, string>
    {
        public const string DefaultMask = "\u2022";

        private readonly int _maskResourceId;

        public PhxTextViewPinBinding(TextView target, int maskResourceId)
            : base(target)
        {
            _maskResourceId = maskResourceId;
        }

        protected override void SetValueImpl(TextView target, string value)
        {
            var mask = Mask(target);
            target.Text = string.Concat(Enumerable.Repeat(mask, value?.Length ?? 0));
        }

        private string Mask(TextView target)
        {
            try
            {
                var mask = target.Resources.GetString(_maskResourceId);
                return string.IsNullOrEmpty(mask) ? DefaultMask : mask;
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return DefaultMask;
            }
        }
    }
}
