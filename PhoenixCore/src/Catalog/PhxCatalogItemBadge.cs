namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A short label drawn over a tile (for example "On Now").
    /// </summary>
    public partial class PhxCatalogItemBadge
    {
        public string Text { get; set; }

        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// A badge that is not shown.
        /// </summary>
        public static PhxCatalogItemBadge Empty()
        {
            return new PhxCatalogItemBadge
            {
                Text = string.Empty,
                Visible = false
            };
        }
    }
}
