namespace Phoenix.Core
{
    /// <summary>
    /// Finds the platform's folders for app files; the platform layer registers the
    /// implementation.
    /// </summary>
    public partial interface ISpecialFoldersService
    {
        /// <summary>
        /// The full path of the folder of the given type, created when it does not exist yet.
        /// </summary>
        string GetOrCreateSpecialFolderPath(SpecialFolderType folderType);

        /// <summary>
        /// Keeps the named file in the settings folder out of the device's cloud backups.
        /// </summary>
        void PreventFileBackup(string fileName);
    }
}
