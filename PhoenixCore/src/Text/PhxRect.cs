namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// A frame: origin and size in device-independent units.
    /// </summary>
    public partial class PhxRect
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }
}
