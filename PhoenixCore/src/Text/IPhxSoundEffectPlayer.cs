namespace Phoenix.Core
{
    /// <summary>
    /// Plays interface sounds (prompt chimes and the like) without blocking the caller.
    /// </summary>
    public partial interface IPhxSoundEffectPlayer
    {
        void PlaySoundEffect(PhxSoundEffect soundEffect);
    }
}
