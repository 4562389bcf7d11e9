namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A tile of a catalog row: the asset it stands for and what the views draw for it.
    /// </summary>
    public partial interface IPhxCatalogItemViewModel
    {
        IPhxAsset Asset { get; }

        PhxCatalogItemRenderMode RenderMode { get; set; }

        PhxCatalogItemMeta ItemMeta { get; set; }

        string Line1 { get; set; }

        string Line2 { get; set; }

        string Line3 { get; set; }

        PhxImageViewInfo Image { get; set; }

        PhxCatalogItemBadge Badge { get; set; }

        PhxCatalogItemProgress Progress { get; set; }

        bool Selected { get; set; }

        string AccessibilityLabel { get; set; }
    }
}
