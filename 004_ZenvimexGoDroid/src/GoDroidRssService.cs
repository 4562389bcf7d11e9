using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Droid
{
    /// <summary>The Go app's check of the device's safety (rooted devices); one for the process.</summary>
    public class GoDroidRssService : IPhxRssService
    {
        public static GoDroidRssService Instance { get; } = new GoDroidRssService();

        private GoDroidRssService()
        {
        }
    }
}
