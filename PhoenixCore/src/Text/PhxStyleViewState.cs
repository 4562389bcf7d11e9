namespace Phoenix.Core
{
    public class PhxStyleViewState<T>
    {
    }
}
