namespace OBSAFEN.Core
{
    public partial class OBSAFENCastStatus
    {
    }
}
