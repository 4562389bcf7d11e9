namespace Phoenix.Core
{
    public partial class PhxSoundEffect
    {
    }
}
