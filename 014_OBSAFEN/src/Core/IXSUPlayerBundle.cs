namespace OBSAFEN.Core
{
    /// <summary>
    /// Settings handed to a player when it is created, such as the kind of video surface
    /// ("video_key") and the stream settings ("stream_key").
    /// </summary>
    public interface IXSUPlayerBundle
    {
        void Add(string key, string value);
        bool TryGetValue(string key, out string value);
        string this[string key] { get; }
    }
}
