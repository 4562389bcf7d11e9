namespace Phoenix.Core
{
    /// <summary>What a row of a menu list is: an item that opens a page, or a panel (a header row).</summary>
    public enum MenuItemType
    {
        Item,
        PanelItem
    }

    public partial class MenuItem
    {
        /// <summary>A plain item unless a list makes it a panel row.</summary>
        public MenuItemType MenuItemType { get; set; }
    }
}
