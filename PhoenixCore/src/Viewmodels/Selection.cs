namespace Phoenix.Core
{
    public class Selection<T>
    {
    }
}
