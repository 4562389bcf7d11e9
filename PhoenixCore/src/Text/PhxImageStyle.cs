using Phoenix.Core.Theme.Styles;

namespace Phoenix.Core
{
    /// <summary>
    /// Style of an image view: a fixed image name, or an image per state (ImageSelector), and an
    /// optional fixed frame.
    /// </summary>
    public partial class PhxImageStyle : PhxViewStyle
    {
        public string Image { get; set; }

        public PhxStyleViewState<string> ImageSelector { get; set; }

        public PhxRect Frame { get; set; }
    }
}
