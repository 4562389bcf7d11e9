namespace Phoenix.Core
{
    public class ExtendedObservableCollection<T>
    {
    }
}
