namespace Phoenix.Core
{
    public partial class ExtendedObservableCollection<T>
    {
    }
}
