namespace OBSAFEN.Core
{
    public partial class MELVOTRAPlayerBundle
    {
    }
}
