// Stand-in for PCLStorage: the options and results of file and folder operations.
namespace PCLStorage
{
    /// <summary>
    /// What CreateFileAsync and CreateFolderAsync do when the name is already taken.
    /// </summary>
    public enum CreationCollisionOption
    {
        /// <summary>
        /// Replaces the existing item: a file is emptied, a folder is deleted with its contents
        /// and created again.
        /// </summary>
        ReplaceExisting,

        /// <summary>
        /// Returns the existing item unchanged.
        /// </summary>
        OpenIfExists
    }

    /// <summary>
    /// How IFile.OpenAsync opens a file.
    /// </summary>
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>
    /// What IFolder.CheckExistsAsync found under a name.
    /// </summary>
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }
}
