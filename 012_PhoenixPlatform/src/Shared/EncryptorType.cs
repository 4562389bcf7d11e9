namespace Phoenix.Platform.Shared
{
    /// <summary>
    /// Picks the encryptor kind; Rijndael is 1, so the default value 0 names no member.
    /// </summary>
    public enum EncryptorType
    {
        Rijndael = 1,
    }
}
