namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a navigation item, shown as an image (e.g. the logo in the title bar).
    /// </summary>
    public partial class PhxNavigationStyle : PhxViewStyle
    {
        public PhxImageStyle NavigationImage { get; set; }
    }
}
