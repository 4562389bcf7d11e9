// Stand-in for Microsoft.AppCenter.Crashes: the crash reporting service that AppCenter.Start names.
namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The App Center crash reporting service, named by its type in AppCenter.Start.
    /// </summary>
    public static class Crashes
    {
    }
}
