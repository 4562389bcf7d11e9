namespace OBSAFEN.Core
{
    public class MELVOTRAPlayerStateChangedEventArgs
    {
    }
}
