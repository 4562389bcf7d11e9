namespace Phoenix.Core
{
    /// <summary>
    /// Style of a navigation or tool bar: its background, its tint (ForegroundColor), its title
    /// text and the shadow under it.
    /// </summary>
    public partial class PhxBarStyle : PhxViewStyle
    {
        public IPhxColorResource ForegroundColor { get; set; }

        public IPhxColorResource TextColor { get; set; }

        public string Font { get; set; }

        public IPhxDimenResource FontSize { get; set; }

        public IPhxColorResource ShadowColor { get; set; }
    }
}
