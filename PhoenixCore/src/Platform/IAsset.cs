namespace Phoenix.Core
{
    /// <summary>
    /// Anything that can be played or downloaded: it is known by its id.
    /// </summary>
    public interface IAsset
    {
        string Id { get; }
    }
}
