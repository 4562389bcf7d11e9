namespace Phoenix.Core
{
    public partial class PhxCommand
    {
    }

    public partial class PhxCommand<T>
    {
    }
}
