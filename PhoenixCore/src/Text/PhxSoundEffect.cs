namespace Phoenix.Core
{
    public class PhxSoundEffect
    {
    }
}
