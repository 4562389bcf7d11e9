namespace OBSAFEN.Core
{
    public partial class MELVOTRAPlayerErrorEventArgs
    {
    }
}
