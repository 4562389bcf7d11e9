namespace Phoenix.Core
{
    /// <summary>
    /// Tells how much memory the app may use on this device; the platform layer registers the
    /// implementation.
    /// </summary>
    public partial interface IPhxMemoryProfiler
    {
        MemoryProfile GetMemoryProfile();

        /// <summary>
        /// Measures the device once the first page has loaded and settles the profile.
        /// </summary>
        void InitialiseProfile();
    }
}
