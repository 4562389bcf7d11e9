namespace Phoenix.Core
{
    /// <summary>
    /// Picks the route a flow navigates to for one of its targets, so an app can send a flow's
    /// screen somewhere else without changing the flow.
    /// </summary>
    public partial interface IPhxNavigationSelector
    {
        /// <summary>The route for <paramref name="target"/> when navigated to by <paramref name="source"/>.</summary>
        string SelectNavigationPath(object source, string target);
    }
}
