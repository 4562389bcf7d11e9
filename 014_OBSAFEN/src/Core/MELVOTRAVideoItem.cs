namespace OBSAFEN.Core
{
    public partial class MELVOTRAVideoItem
    {
    }
}
