namespace Phoenix.Core
{
    public interface IPhxColorResource
    {
    }
}
