namespace Phoenix.Core.Theme
{
    /// <summary>
    /// A style that names an image (a drawable of the app), as platform converters read it.
    /// </summary>
    public partial interface IPhxImageStyle
    {
        string Image { get; }
    }
}
