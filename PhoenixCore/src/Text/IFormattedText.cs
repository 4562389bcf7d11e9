using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Text for display: either a plain string (RawValue, with copy parameters applied in
    /// StringValue) or styled content (ContentValue). Copy looked up by id carries the id, and
    /// IdFailure when the copy had no entry for it.
    /// </summary>
    public partial interface IFormattedText
    {
        /// <summary>
        /// The copy id this text was looked up by, or null for text made in code.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// True when the text was looked up by Id and the copy has no such entry.
        /// </summary>
        bool IdFailure { get; }

        /// <summary>
        /// The source string as given, before copy parameters are applied.
        /// </summary>
        string RawValue { get; }

        /// <summary>
        /// The plain text to show.
        /// </summary>
        string StringValue { get; }

        /// <summary>
        /// The styled content. Never null; for plain text it holds no fragments.
        /// </summary>
        ContentDefinition ContentValue { get; }

        /// <summary>
        /// A copy of this text whose {0}, {1}, ... placeholders are filled with the values.
        /// </summary>
        IFormattedText WithCopyParams(params object[] copyParams);

        /// <summary>
        /// Raised with the region's link (e.g. "switch://username") when the user taps a
        /// clickable region of the text.
        /// </summary>
        event EventHandler<string> OnClickableRegionSelected;

        /// <summary>
        /// Called by the view showing the text when the user taps a clickable region.
        /// </summary>
        void SelectClickableRegion(string region);
    }
}
