namespace OBSAFEN.Core
{
    public partial class MELVOTRAPlayerStateChangedEventArgs
    {
    }
}
