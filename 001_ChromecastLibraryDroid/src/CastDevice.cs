namespace ChromecastLibrary
{
    public partial class CastDevice
    {
    }
}
