namespace Phoenix.Core
{
    /// <summary>
    /// An item a catalog can show; its kind of content decides how it is drawn.
    /// </summary>
    public partial interface IPhxAsset : IAsset
    {
        PhxContentItemType ContentType { get; }
    }
}
