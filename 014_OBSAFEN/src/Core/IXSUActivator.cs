namespace OBSAFEN.Core
{
    public interface IXSUActivator
    {
    }
}
