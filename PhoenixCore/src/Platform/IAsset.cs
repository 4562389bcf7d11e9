namespace Phoenix.Core
{
    /// <summary>
    /// Anything that can be played or downloaded: it is known by its id.
    /// </summary>
    public partial interface IAsset
    {
        string Id { get; }
    }
}
