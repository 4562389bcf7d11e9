namespace Phoenix.Core
{
    public class PhxSoundEffectResolver
    {
    }
}
