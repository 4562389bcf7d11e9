namespace Phoenix.Core
{
    public interface IPhxSoundEffectPlayer
    {
    }
}
