namespace Phoenix.Core
{
    public partial interface IPhxSoundEffectPlayer
    {
    }
}
