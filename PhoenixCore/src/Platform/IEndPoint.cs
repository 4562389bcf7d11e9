namespace Phoenix.Core
{
    public interface IEndPoint
    {
    }
}
