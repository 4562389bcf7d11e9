namespace OBSAFEN.Core
{
    public interface IXSUPlayerFactory
    {
    }
}
