namespace Phoenix.Core
{
    public class OnCastMediaChangedEventArgs
    {
    }
}
