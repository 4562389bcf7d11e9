namespace OBSAFEN.Core
{
    public class MELVOTRAPlayerErrorEventArgs
    {
    }
}
