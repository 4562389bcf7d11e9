namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a segmented control: the control's own colours and the text style of a segment
    /// in each state.
    /// </summary>
    public partial class PhxSegmentStyle : PhxViewStyle
    {
        public IPhxColorResource ForegroundColor { get; set; }

        public PhxStyleViewState<IPhxTextStyle> Segments { get; set; }
    }
}
