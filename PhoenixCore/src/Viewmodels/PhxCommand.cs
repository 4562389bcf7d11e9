namespace Phoenix.Core
{
    public class PhxCommand
    {
    }

    public class PhxCommand<T>
    {
    }
}
