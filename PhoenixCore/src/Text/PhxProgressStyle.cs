namespace Phoenix.Core
{
    /// <summary>
    /// Style of a progress bar: BackgroundColor is the track, ProgressColor the fill per state.
    /// </summary>
    public partial class PhxProgressStyle : PhxViewStyle
    {
        public PhxStyleViewState<IPhxColorResource> ProgressColor { get; set; }
    }
}
