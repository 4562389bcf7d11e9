namespace OBSAFEN.Core
{
    public partial interface IXSUPlayerFactory
    {
    }
}
