using Phoenix.Core.Theme.Styles;

namespace Phoenix.Core
{
    /// <summary>
    /// Style of a label or text field. Font is a font name; FontSize a size resource. TextSelector
    /// gives the text colour per state and wins over TextColor where set. Text is a default text
    /// for the view, shown until the view model supplies one.
    /// </summary>
    public partial class PhxTextStyle : PhxViewStyle, IPhxTextStyle
    {
        public string Font { get; set; }

        public IPhxDimenResource FontSize { get; set; }

        public IPhxColorResource TextColor { get; set; }

        public PhxStyleViewState<IPhxColorResource> TextSelector { get; set; }

        /// <summary>
        /// Colour of links (clickable regions) inside the text.
        /// </summary>
        public IPhxColorResource LinkColor { get; set; }

        public PhxFontStyle LinkFontStyle { get; set; }

        /// <summary>
        /// Colour of the placeholder of an empty text field.
        /// </summary>
        public IPhxColorResource HintColor { get; set; }

        public IPhxColorResource HighlightColor { get; set; }

        public string Text { get; set; }
    }
}
