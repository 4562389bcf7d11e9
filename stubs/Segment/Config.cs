// Stand-in for Segment's Analytics: the settings of a client.
namespace Segment
{
    /// <summary>
    /// The settings of a client. The stand-in keeps them for inspection; it connects nowhere.
    /// </summary>
    public class Config
    {
        public string Host { get; private set; }

        public bool Ssl { get; private set; }

        public bool Async { get; private set; }

        public bool UseSP { get; private set; }

        public Config SetHost(string host)
        {
            Host = host;
            return this;
        }

        public Config SetSSL(bool ssl)
        {
            Ssl = ssl;
            return this;
        }

        public Config SetAsync(bool async)
        {
            Async = async;
            return this;
        }

        public Config SetUseSP(bool useSP)
        {
            UseSP = useSP;
            return this;
        }
    }
}
