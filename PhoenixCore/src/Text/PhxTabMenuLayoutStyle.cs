namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a tab menu: tab text per state, spacing between tabs, tab and header image
    /// heights, and whether the tabs scroll.
    /// </summary>
    public partial class PhxTabMenuLayoutStyle : PhxViewStyle
    {
        public PhxInsets ContentEdgeInsets { get; set; }

        public PhxStyleViewState<IPhxColorResource> TextColor { get; set; }

        public string Font { get; set; }

        public IPhxDimenResource FontSize { get; set; }

        public bool TextAllCaps { get; set; }

        public float Spacing { get; set; }

        public float HeaderImageSize { get; set; }

        public float Height { get; set; }

        public PhxMenuScrollMode ScrollMode { get; set; }
    }
}
