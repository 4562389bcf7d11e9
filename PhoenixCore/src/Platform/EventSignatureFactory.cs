namespace Phoenix.Core
{
    public partial class EventSignatureFactory
    {
    }
}
