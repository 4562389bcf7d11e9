namespace Phoenix.Core
{
    public partial class PhxSoundEffectResolver
    {
    }
}
