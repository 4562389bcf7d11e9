namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a section header: a container, its label and an optional button.
    /// </summary>
    public partial class PhxHeaderStyle : PhxViewStyle
    {
        public PhxViewStyle ContainerStyle { get; set; }

        public PhxTextStyle LabelStyle { get; set; }

        public PhxButtonStyle ButtonStyle { get; set; }
    }
}
