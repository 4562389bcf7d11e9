namespace OBSAFEN.Core
{
    public partial interface IXSUPlayer
    {
    }
}
