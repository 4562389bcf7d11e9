namespace OBSAFEN.Core
{
    public interface IXSUPlayer
    {
    }
}
