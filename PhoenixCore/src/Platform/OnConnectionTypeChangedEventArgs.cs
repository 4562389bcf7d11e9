namespace Phoenix.Core
{
    public partial class OnConnectionTypeChangedEventArgs
    {
    }
}
