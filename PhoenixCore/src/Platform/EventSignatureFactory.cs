namespace Phoenix.Core
{
    public class EventSignatureFactory
    {
    }
}
