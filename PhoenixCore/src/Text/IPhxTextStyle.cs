/*
 * Declares the text settings a text view reads from its style: font and size, colour resources, a
 * per-state text colour selector, link styling and the text itself.
 */
namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// What a text view reads from its style.
    /// </summary>
    public partial interface IPhxTextStyle
    {
        string Font { get; }

        IPhxDimenResource FontSize { get; }

        IPhxColorResource TextColor { get; }

        PhxStyleViewState<IPhxColorResource> TextSelector { get; }

        IPhxColorResource BackgroundColor { get; }

        IPhxColorResource LinkColor { get; }

        PhxFontStyle LinkFontStyle { get; }

        IPhxColorResource HintColor { get; }

        IPhxColorResource HighlightColor { get; }

        string Text { get; }
    }
}
