namespace Phoenix.Core
{
    public class PhxSoundEffectPlayer
    {
    }
}
