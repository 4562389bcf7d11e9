namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Distances from each edge, in device-independent units. Unset edges are 0.
    /// </summary>
    public partial class PhxInsets
    {
        public float Top { get; set; }

        public float Left { get; set; }

        public float Bottom { get; set; }

        public float Right { get; set; }
    }
}
