namespace Phoenix.Core
{
    /// <summary>
    /// Maps an interface sound to the name of the sound resource that plays it.
    /// </summary>
    public partial interface IPhxSoundEffectResolver
    {
        /// <summary>
        /// The resource name, or null when the effect has no sound (None).
        /// </summary>
        string ResolveSoundEffect(PhxSoundEffect soundEffect);
    }
}
