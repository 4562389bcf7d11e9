namespace Phoenix.Core
{
    /// <summary>
    /// Style of a list row: up to three lines of text, an accessory image, the separator below the
    /// row and the colour of the selection mark.
    /// </summary>
    public partial class PhxListItemStyle : PhxViewStyle
    {
        public PhxTextStyle Line1TextStyle { get; set; }

        public PhxTextStyle Line2TextStyle { get; set; }

        public PhxTextStyle Line3TextStyle { get; set; }

        public PhxImageStyle AccessoryStyle { get; set; }

        public IPhxColorResource SeparatorColor { get; set; }

        public float SeparatorSize { get; set; }

        public IPhxColorResource SelectionColor { get; set; }
    }
}
