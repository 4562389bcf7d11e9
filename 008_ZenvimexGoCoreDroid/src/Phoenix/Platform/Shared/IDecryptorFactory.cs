/*
 * Creates an IDecryptor by algorithm type; Rijndael is the only listed type.
 */
using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
    public enum DecryptorType
    {
        Rijndael = 1
    }

    public interface IDecryptorFactory
    {
        IDecryptor CreateDecryptor(DecryptorType decryptorType);
    }
}
