namespace OBSAFEN.Core
{
    /// <summary>
    /// How the player library obtains the services it depends on.
    /// </summary>
    public interface IXSUActivator
    {
        bool CanResolve<T>();
        T Resolve<T>();
    }
}
