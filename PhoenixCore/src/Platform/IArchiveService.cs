namespace Phoenix.Core
{
    public partial interface IArchiveService
    {
    }
}
