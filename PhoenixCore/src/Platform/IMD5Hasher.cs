namespace Phoenix.Core.Security
{
    /// <summary>
    /// Hashes text with MD5, for ids and tokens that must not be sent or stored in the clear.
    /// </summary>
    public partial interface IMD5Hasher
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 bytes of <paramref name="text"/>, as lower-case hex.
        /// </summary>
        string ToHashedHexString(string text);
    }
}
