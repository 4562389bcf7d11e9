// Stand-in for Xamarin.Android's text spans: the spans that a spannable text carries over its
// ranges, the clickable span, and the link movement method with which a text view's clickable
// spans take taps (the host finds the span a tap is on by its text; nothing is laid out).
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
    }

    public partial interface ISpanned
    {
        /// <summary>The spans of that class that overlap the range, in the order they were set.</summary>
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);

        int GetSpanStart(Java.Lang.Object tag);

        int GetSpanEnd(Java.Lang.Object tag);
    }

    public partial interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public partial class SpannableString : ISpannable
    {
        readonly List<(Java.Lang.Object Span, int Start, int End)> _spans = new List<(Java.Lang.Object, int, int)>();

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            _spans.RemoveAll(s => s.Span == what);
            _spans.Add((what, start, end));
        }

        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type)
        {
            return _spans.Where(s => s.Start <= end && s.End >= start && type.Type.IsInstanceOfType(s.Span)).Select(s => s.Span).ToArray();
        }

        public int GetSpanStart(Java.Lang.Object tag) => _spans.Where(s => s.Span == tag).Select(s => s.Start).DefaultIfEmpty(-1).First();

        public int GetSpanEnd(Java.Lang.Object tag) => _spans.Where(s => s.Span == tag).Select(s => s.End).DefaultIfEmpty(-1).First();
    }
}

namespace Android.Text.Style
{
    /// <summary>A span that a tap on its text clicks (in a text view with a link movement method).</summary>
    public abstract partial class ClickableSpan : Java.Lang.Object
    {
        public abstract void OnClick(View widget);
    }
}

namespace Android.Text.Method
{
    public partial interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    /// <summary>Moves through a text's links: a tap on a clickable span's text clicks it.</summary>
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
    }
}
