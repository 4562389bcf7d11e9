namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a button in a navigation or tool bar.
    /// </summary>
    public partial class PhxBarButtonStyle : PhxViewStyle
    {
        public IPhxColorResource ForegroundColor { get; set; }

        public IPhxColorResource TextColor { get; set; }

        public PhxStyleViewState<IPhxColorResource> TitleColor { get; set; }

        public string Font { get; set; }

        public IPhxDimenResource FontSize { get; set; }

        public string Text { get; set; }

        public PhxStyleViewState<string> Image { get; set; }

        public PhxRect Frame { get; set; }
    }
}
