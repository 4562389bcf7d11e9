namespace Phoenix.Core
{
    public interface IArchiveService
    {
    }
}
