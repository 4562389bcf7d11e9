// Stand-in for Xamarin.Android's TextView.Layout and Android.Text.Layout: the text's lines as laid
// out, one line a text line (nothing wraps, as nothing is drawn), each the text size high; and the
// keyboard action a layout gives a text field (android:imeOptions, e.g. "actionNext").
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class TextView
    {
        public new Android.Text.Layout Layout => new Android.Text.Layout(LineCount, (int)System.Math.Ceiling(TextSize));

        static ImeAction ParseImeOptions(string value)
        {
            var name = (value ?? string.Empty).Split('|')[0].Trim();
            return name.StartsWith("action", System.StringComparison.Ordinal) && System.Enum.TryParse(name.Substring(6), true, out ImeAction action)
                ? action
                : ImeAction.ImeNull;
        }
    }
}

namespace Android.Text
{
    public partial class Layout : Java.Lang.Object
    {
        readonly int _lineHeight;

        internal Layout(int lineCount, int lineHeight)
        {
            LineCount = lineCount;
            _lineHeight = lineHeight;
        }

        public int LineCount { get; }

        /// <summary>The bottom of the line, in pixels from the top of the text.</summary>
        public int GetLineBottom(int line) => (line + 1) * _lineHeight;
    }
}
