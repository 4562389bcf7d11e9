// Stand-in for Microsoft.AppCenter.Analytics: the analytics service that AppCenter.Start names.
namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// The App Center analytics service, named by its type in AppCenter.Start.
    /// </summary>
    public static class Analytics
    {
    }
}
