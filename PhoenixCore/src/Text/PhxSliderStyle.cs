namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a slider: the played part (minimum side) and the rest (maximum side) as images or
    /// tints, and the thumb image per state.
    /// </summary>
    public partial class PhxSliderStyle : PhxViewStyle
    {
        public string MinimumImage { get; set; }

        public string MaximumImage { get; set; }

        public IPhxColorResource MinimumTintColor { get; set; }

        public IPhxColorResource MaximumTintColor { get; set; }

        public PhxStyleViewState<string> ThumbSelector { get; set; }
    }
}
