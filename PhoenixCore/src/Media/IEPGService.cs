namespace Phoenix.Core
{
    public interface IEPGService
    {
    }
}
