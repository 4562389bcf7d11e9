namespace Phoenix.Core
{
    public partial class OnCastMediaChangedEventArgs
    {
    }
}
