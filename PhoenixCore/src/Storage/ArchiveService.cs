namespace Phoenix.Core.Storage
{
    /// <summary>
    /// The archive service the apps register: unpacks zip archives (such as the setup bundle) as
    /// the platform's does.
    /// </summary>
    public class ArchiveService : PhxArchiveService
    {
    }
}
