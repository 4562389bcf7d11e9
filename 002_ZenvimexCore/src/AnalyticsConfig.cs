/*
 * Holds one analytics channel's settings: provider type, channel name, key and host.
 */
namespace Zenvimex.Core
{
    public struct AnalyticsConfig
    {
        public AnalyticsProviderType Provider { get; set; }
        public string Channel { get; set; }
        public string Key { get; set; }
        public string Host { get; set; }
    }
}
