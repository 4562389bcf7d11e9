/*
 * Convert looks up each field by name anywhere under the element. It then turns the text into a
 * bool or int with lenient helpers that return null when the field is absent or empty. Failure is
 * normalized so that a failed result always has an error code: either the server's code or the
 * general one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Phoenix.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// A parental control answer (set PIN, set level, verify PIN, reset PIN), read from:
    /// <code>
    /// &lt;Parental&gt;
    ///   &lt;Status&gt;Success&lt;/Status&gt; &lt;ErrorCode/&gt; &lt;ErrorMessage/&gt;
    ///   &lt;ParentalLevel&gt;M&lt;/ParentalLevel&gt; &lt;PinSet&gt;true&lt;/PinSet&gt;
    ///   &lt;ParentalControlEnabled&gt;true&lt;/ParentalControlEnabled&gt;
    ///   &lt;AttemptsRemaining&gt;2&lt;/AttemptsRemaining&gt; &lt;LockoutMinutes&gt;0&lt;/LockoutMinutes&gt;
    /// &lt;/Parental&gt;
    /// </code>
    /// Absent values are null, so the session keeps what it knew.
    /// </summary>
    public class ZenvimexParentalResult : IParentalResult
    {
        public const string GENERAL_ERROR_CODE = "PF4013";

        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public ClassificationCategory ParentalLevel { get; set; }
        /// <summary>
        /// Needed because ParentalLevel is not nullable; it tells callers whether the level came
        /// from the answer or is just the default value.
        /// </summary>
        public bool HasParentalLevel { get; set; }
        public bool? IsParentalControlSet { get; set; }
        public bool? IsParentalControlEnabled { get; set; }
        public int? AttemptsRemaining { get; set; }
        public int? LockoutMinutes { get; set; }

        /// <summary>Reads a parental answer; an unreadable one gives a failed result.</summary>
        public static ZenvimexParentalResult Convert(XElement value)
        {
            var result = new ZenvimexParentalResult();
            // A missing element counts as a failure with the general error code, and Success stays
            // false.
            if (value == null)
            {
                result.ErrorCode = GENERAL_ERROR_CODE;
                return result;
            }

            // Status is compared ignoring case, so "success" also counts; any other status, or
            // none, is a failure.
            result.Success = string.Equals(Text(value, "Status"), "Success", StringComparison.OrdinalIgnoreCase);
            result.ErrorCode = Text(value, "ErrorCode");
            result.ErrorMessage = Text(value, "ErrorMessage");
            // Example: Status "Failed" with an empty ErrorCode gets the general code, while a
            // successful answer keeps its empty code as it is.
            if (!result.Success && string.IsNullOrEmpty(result.ErrorCode))
            {
                result.ErrorCode = GENERAL_ERROR_CODE;
            }

            var level = Text(value, "ParentalLevel");
            if (!string.IsNullOrEmpty(level))
            {
                result.ParentalLevel = level.ToClassificationCategory();
                result.HasParentalLevel = true;
            }
            result.IsParentalControlSet = Bool(value, "PinSet");
            result.IsParentalControlEnabled = Bool(value, "ParentalControlEnabled");
            result.AttemptsRemaining = Int(value, "AttemptsRemaining");
            result.LockoutMinutes = Int(value, "LockoutMinutes");
            return result;
        }

        static string Text(XElement value, string name)
        {
            // DescendantsAndSelf finds the name at any depth and takes the first match in document
            // order; the text is trimmed, and a missing element gives null.
            var element = value.DescendantsAndSelf(name).FirstOrDefault();
            return element == null ? null : element.Value.Trim();
        }

        static bool? Bool(XElement value, string name)
        {
            var text = Text(value, name);
            bool parsed;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // bool.TryParse accepts true or false in any case; any other text is true only if it
            // is "1", so "0" or "yes" give false.
            return bool.TryParse(text, out parsed) ? parsed : text == "1";
        }

        static int? Int(XElement value, string name)
        {
            int parsed;
            // Missing, empty or non-numeric text gives null; numbers are read with the invariant
            // culture, e.g. "2" gives 2.
            return int.TryParse(Text(value, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : (int?)null;
        }
    }
}
