using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The Go app's image scaling: as the platform's, images show at the size the server gives.
    /// </summary>
    public class GoImageScaleService : PhxImageScaleService
    {
    }
}
