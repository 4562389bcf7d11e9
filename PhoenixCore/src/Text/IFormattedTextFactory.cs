namespace Phoenix.Core
{
    /// <summary>
    /// Formats values into display text through formatters registered under ids.
    /// </summary>
    public partial interface IFormattedTextFactory
    {
        /// <summary>
        /// Registers the formatter under the id, replacing any formatter registered there before.
        /// </summary>
        void RegisterFormatter(ITextFormatter formatter, string id);

        /// <summary>
        /// Formats the value with the formatter registered under formatterId. An unknown id is an
        /// error (KeyNotFoundException).
        /// </summary>
        IFormattedText FormatText(string formatterId, string format, object value);
    }
}
