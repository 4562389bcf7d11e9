namespace Phoenix.Core
{
    public partial class PhxSoundEffectPlayer
    {
    }
}
