using System;
using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// The Phoenix formatted text. Instances are not changed once handed out: WithCopyParams
    /// returns a new text, so a text from the copy can be reused with other parameters.
    /// </summary>
    public partial class PhxFormattedText : IFormattedText
    {
        private ContentDefinition _contentValue;
        private ContentDefinition _emptyContent;
        private object[] _copyParams;

        public PhxFormattedText()
        {
        }

        public PhxFormattedText(string rawValue)
        {
            RawValue = rawValue;
        }

        /// <summary>
        /// isHtml marks the raw value as HTML markup (e.g. terms and conditions), which the view
        /// renders as such rather than as plain text.
        /// </summary>
        public PhxFormattedText(string rawValue, bool isHtml) : this(rawValue)
        {
            IsHtml = isHtml;
        }

        /// <summary>
        /// Copy found under an id.
        /// </summary>
        internal PhxFormattedText(string id, string rawValue) : this(rawValue)
        {
            Id = id;
        }

        /// <summary>
        /// An empty text, for places that need a value but have nothing to show.
        /// </summary>
        public static PhxFormattedText Empty()
        {
            return new PhxFormattedText(string.Empty);
        }

        /// <summary>
        /// Copy looked up under an id that the copy does not have: IdFailure is set and the text
        /// is empty, so callers can fall back to text of their own.
        /// </summary>
        internal static PhxFormattedText ForMissingId(string id)
        {
            return new PhxFormattedText(id, null) { IdFailure = true };
        }

        public string Id { get; private set; }

        public bool IdFailure { get; private set; }

        public string RawValue { get; private set; }

        public bool IsHtml { get; private set; }

        public string StringValue
        {
            get
            {
                if (RawValue == null)
                {
                    return ContentText(_contentValue);
                }
                return ApplyCopyParams(RawValue, _copyParams);
            }
        }

        public ContentDefinition ContentValue
        {
            get
            {
                if (_contentValue != null)
                {
                    return _contentValue;
                }
                if (_emptyContent == null)
                {
                    _emptyContent = new ContentDefinition();
                }
                return _emptyContent;
            }
        }

        public event EventHandler<string> OnClickableRegionSelected;

        /// <summary>
        /// A copy of this text showing the given styled content.
        /// </summary>
        public PhxFormattedText WithContentDefinition(ContentDefinition contentDefinition)
        {
            var text = Copy();
            text._contentValue = contentDefinition;
            return text;
        }

        public IFormattedText WithCopyParams(params object[] copyParams)
        {
            var text = Copy();
            text._copyParams = copyParams;
            return text;
        }

        public void SelectClickableRegion(string region)
        {
            OnClickableRegionSelected?.Invoke(this, region);
        }

        public override string ToString()
        {
            return StringValue;
        }

        private PhxFormattedText Copy()
        {
            return new PhxFormattedText
            {
                Id = Id,
                IdFailure = IdFailure,
                RawValue = RawValue,
                IsHtml = IsHtml,
                _contentValue = _contentValue,
                _copyParams = _copyParams
            };
        }

        /// <summary>
        /// The plain text of styled content, as the content gives it through ToString; empty when
        /// there is no content or the content does not describe itself.
        /// </summary>
        private static string ContentText(ContentDefinition content)
        {
            if (content == null || content.GetType().GetMethod(nameof(ToString), Type.EmptyTypes)?.DeclaringType == typeof(object))
            {
                return string.Empty;
            }
            return content.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Fills {0}, {1}, ... with the parameters. A string whose braces are not placeholders
        /// (or that asks for more parameters than given) is returned as it is.
        /// </summary>
        private static string ApplyCopyParams(string rawValue, object[] copyParams)
        {
            if (copyParams == null || copyParams.Length == 0)
            {
                return rawValue;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, rawValue, copyParams);
            }
            catch (FormatException)
            {
                return rawValue;
            }
        }
    }
}
