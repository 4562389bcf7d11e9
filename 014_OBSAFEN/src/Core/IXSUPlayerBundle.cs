namespace OBSAFEN.Core
{
    public interface IXSUPlayerBundle
    {
    }
}
