// Stand-in for Xamarin.Android's Java.Text.NumberFormat: formats numbers with fraction digits and
// grouping for a locale.
using System.Globalization;
using System.Text;
using Java.Util;

namespace Java.Text
{
    public partial class NumberFormat : Java.Lang.Object
    {
        readonly CultureInfo _culture;

        NumberFormat(CultureInfo culture)
        {
            _culture = culture;
            MaximumFractionDigits = 3;
            GroupingUsed = true;
        }

        /// <summary>
        /// Plain properties: a minimum above the maximum stays, unlike Java, whose setter lowers
        /// the minimum to match.
        /// </summary>
        public int MinimumFractionDigits { get; set; }

        public int MaximumFractionDigits { get; set; }

        public bool GroupingUsed { get; set; }

        public static NumberFormat GetInstance(Locale locale)
        {
            return new NumberFormat(locale.Culture);
        }

        public string Format(double value)
        {
            var pattern = new StringBuilder(GroupingUsed ? "#,0" : "0");
            if (MaximumFractionDigits > 0)
            {
                pattern.Append('.').Append('0', MinimumFractionDigits).Append('#', System.Math.Max(0, MaximumFractionDigits - MinimumFractionDigits));
            }

            return value.ToString(pattern.ToString(), _culture);
        }
    }
}
