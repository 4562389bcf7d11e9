namespace Phoenix.Core.Security
{
    /// <summary>
    /// Hashes text with SHA1, for ids and tokens that must not be sent or stored in the clear.
    /// </summary>
    public partial interface ISHA1Hasher
    {
        /// <summary>
        /// The SHA1 hash of the UTF-8 bytes of <paramref name="text"/>, as lower-case hex.
        /// </summary>
        string ToHashedHexString(string text);
    }
}
