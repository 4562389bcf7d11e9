namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of an on/off switch: the track when on (OnTintColor) and off (TintColor), and the
    /// thumb.
    /// </summary>
    public partial class PhxSwitchStyle : PhxViewStyle
    {
        public IPhxColorResource OnTintColor { get; set; }

        public IPhxColorResource TintColor { get; set; }

        public IPhxColorResource ThumbColor { get; set; }
    }
}
