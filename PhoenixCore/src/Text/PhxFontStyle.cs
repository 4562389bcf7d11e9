/*
 * Font weight choices; IPhxTextStyle uses it for link text.
 */
namespace Phoenix.Core.Theme.Styles
{
    public enum PhxFontStyle
    {
        Normal,
        Bold
    }
}
