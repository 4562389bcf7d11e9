namespace ChromecastLibrary
{
    public class CastDevice
    {
    }
}
