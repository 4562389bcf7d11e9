namespace Phoenix.Core
{
    public interface IPhxSoundEffectResolver
    {
    }
}
