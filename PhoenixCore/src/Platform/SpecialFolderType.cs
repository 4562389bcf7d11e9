namespace Phoenix.Core
{
    /// <summary>
    /// The folders that <see cref="ISpecialFoldersService"/> can find or create.
    /// </summary>
    public enum SpecialFolderType
    {
        /// <summary>Files the app keeps, such as the unpacked setup bundle.</summary>
        Resources = 0,
        /// <summary>Files that may be deleted and fetched again.</summary>
        Cache,
        /// <summary>The app's own private data folder, such as databases.</summary>
        ApplicationSpecific
    }
}
