namespace OBSAFEN.Core
{
    public class MELVOTRAVideoItem
    {
    }
}
