using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Go.Droid
{
    /// <summary>
    /// The Go app's properties: the Go product (name, sites) with the installed package's version.
    /// </summary>
    public class GoDroidApplicationProperties : DroidApplicationProperties
    {
    }
}
