namespace OBSAFEN.Core
{
    public partial interface IXSUActivator
    {
    }
}
