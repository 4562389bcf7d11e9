namespace OBSAFEN.Core
{
    public partial interface IXSUPlayerBundle
    {
    }
}
