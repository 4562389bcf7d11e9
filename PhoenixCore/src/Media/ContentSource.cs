namespace Phoenix.Core
{
    /// <summary>
    /// Which back end an asset comes from: the headend's own catalogue (SWITCH) or the content
    /// discovery service.
    /// </summary>
    public enum ContentSource
    {
        SWITCH,
        CONTENT_DISCOVERY
    }
}
