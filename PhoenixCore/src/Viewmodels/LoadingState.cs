namespace Phoenix.Core
{
    /// <summary>
    /// The loading state of a screen. The upper-case names are older spellings of the same states.
    /// </summary>
    public enum LoadingState
    {
        Unloaded,
        Loading,
        Loaded,
        Ready,
        Finished,
        Errored,

        LOADING = Loading,
        LOADED = Loaded,
        ACTIVATED = Loading,
        NO_ERROR = Loaded,
    }
}
