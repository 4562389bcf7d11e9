namespace Phoenix.Core
{
    /// <summary>
    /// The interface sounds the app can play. None means no sound; every real effect is greater
    /// than None.
    /// </summary>
    public enum PhxSoundEffect
    {
        None = 0,
        PromptPositive
    }
}
