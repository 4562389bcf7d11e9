namespace OBSAFEN.Core
{
    public class OBSAFENCastStatus
    {
    }
}
