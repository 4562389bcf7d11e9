namespace Phoenix.Core
{
    public interface ICastService
    {
    }
}
