namespace Phoenix.Core
{
    public partial class Selection<T>
    {
    }
}
