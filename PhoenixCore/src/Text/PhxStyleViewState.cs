namespace Phoenix.Core
{
    public partial class PhxStyleViewState<T>
    {
    }
}
