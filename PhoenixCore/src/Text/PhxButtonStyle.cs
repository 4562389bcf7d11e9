using Phoenix.Core.Theme.Styles;

namespace Phoenix.Core
{
    /// <summary>
    /// Style of a button. Image and TitleColor are per state. TemplateImage draws the image as a
    /// mask in ForegroundColor instead of its own colours. ManualSelector means the owner sets the
    /// view state itself rather than the platform following touch and focus.
    /// </summary>
    public partial class PhxButtonStyle : PhxViewStyle
    {
        public string Font { get; set; }

        public IPhxDimenResource FontSize { get; set; }

        public string Text { get; set; }

        public IPhxColorResource TextColor { get; set; }

        public PhxStyleViewState<IPhxColorResource> TitleColor { get; set; }

        public IPhxColorResource ForegroundColor { get; set; }

        public PhxStyleViewState<string> Image { get; set; }

        public bool TemplateImage { get; set; }

        public PhxInsets ImageEdgeInsets { get; set; }

        public PhxInsets ContentEdgeInsets { get; set; }

        public bool ManualSelector { get; set; }

        /// <summary>
        /// Style of the accessory image drawn beside the title, e.g. a drop-down arrow.
        /// </summary>
        public PhxImageStyle AccessoryStyle { get; set; }
    }
}
