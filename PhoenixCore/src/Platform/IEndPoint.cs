namespace Phoenix.Core
{
    /// <summary>
    /// Where a server is: its host and the path below which its API lives. The app registers one
    /// instance per server it talks to.
    /// </summary>
    public partial interface IEndPoint
    {
        /// <summary>
        /// The host, optionally with a port and a leading path, such as "api.example/sd/".
        /// </summary>
        string Host { get; set; }

        /// <summary>
        /// The path below the host, such as "go-mobile-440/".
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// The plain HTTP address of <paramref name="customPath"/> on this server.
        /// </summary>
        string ServerBase(string customPath = "");

        /// <summary>
        /// The HTTPS address of <paramref name="customPath"/> on this server.
        /// </summary>
        string SecureServerBase(string customPath = "");
    }
}
