namespace Phoenix.Core
{
    /// <summary>
    /// The product's API service, as the platform sees it; the product extends it with its own
    /// calls.
    /// </summary>
    public partial interface IAPIService
    {
    }
}
