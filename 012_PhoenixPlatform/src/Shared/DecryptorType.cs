/*
 * Picks the decryptor kind; Rijndael is 1, so the default value 0 names no member.
 */
namespace Phoenix.Platform.Shared
{
    public enum DecryptorType
    {
        Rijndael = 1,
    }
}
