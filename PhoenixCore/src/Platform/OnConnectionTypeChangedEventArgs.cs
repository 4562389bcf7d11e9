namespace Phoenix.Core
{
    public class OnConnectionTypeChangedEventArgs
    {
    }
}
