namespace Phoenix.Core
{
    public partial interface IFormattedText
    {
        /// <summary>
        /// True when the text is styled content (fragments with their own fonts and colours) that a
        /// view shows as such, rather than one plain string.
        /// </summary>
        bool IsRichText { get; }
    }
}
