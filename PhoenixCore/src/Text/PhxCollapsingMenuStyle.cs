namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a collapsing header menu. ImageHeightPercent is a fraction of the screen height
    /// (0.25 is a quarter); the scrim of ContentScrimColor appears once the visible height drops
    /// below ScrimVisibleHeightTrigger.
    /// </summary>
    public partial class PhxCollapsingMenuStyle : PhxViewStyle
    {
        public PhxInsets ContentEdgeInsets { get; set; }

        public IPhxColorResource ContentScrimColor { get; set; }

        public float ScrimVisibleHeightTrigger { get; set; }

        public float ImageHeightPercent { get; set; }
    }
}
