namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Where a tile is on screen: its section and index, whether it is fully visible, and whether
    /// the list holding it is scrolling.
    /// </summary>
    public partial class PhxCatalogDisplayAttributes
    {
        public PhxCatalogDisplayAttributes(int section, int index, bool fullyVisible, bool scrolling)
        {
            Section = section;
            Index = index;
            FullyVisible = fullyVisible;
            Scrolling = scrolling;
        }

        public int Section { get; private set; }

        public int Index { get; private set; }

        public bool FullyVisible { get; private set; }

        public bool Scrolling { get; private set; }
    }
}
