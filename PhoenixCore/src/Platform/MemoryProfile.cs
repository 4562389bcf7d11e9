namespace Phoenix.Core
{
    /// <summary>
    /// How much memory the app may use. Normal is the default; LowMemorySetTop is a set-top box
    /// with little memory, whose profile is set up once the first page has loaded; DEMOTED means
    /// memory use has been cut back, for instance image quality.
    /// </summary>
    public enum MemoryProfile
    {
        Normal = 0,
        LowMemorySetTop,
        DEMOTED
    }
}
