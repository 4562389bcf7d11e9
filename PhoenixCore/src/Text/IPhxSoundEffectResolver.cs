namespace Phoenix.Core
{
    public partial interface IPhxSoundEffectResolver
    {
    }
}
