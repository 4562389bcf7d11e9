namespace Phoenix.Core
{
    /// <summary>
    /// What a download flow does to its asset.
    /// </summary>
    public enum DownloadFlowOperation
    {
        DeleteAssociatedContent
    }
}
