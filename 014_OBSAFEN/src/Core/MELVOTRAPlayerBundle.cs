namespace OBSAFEN.Core
{
    public class MELVOTRAPlayerBundle
    {
    }
}
