namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The Play app's resources, as the Go app's views that the Play app compiles (the player host
    /// and the catalog template selectors, in this namespace) name them.
    /// </summary>
    internal class Resource : Zenvimex.Play.Droid.Resource
    {
    }
}
