/*
 * Creates an IEncryptor by algorithm type; Rijndael is the only listed type.
 */
using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
    public enum EncryptorType
    {
        Rijndael = 1
    }

    public interface IEncryptorFactory
    {
        IEncryptor CreateEncryptor(EncryptorType encryptorType);
    }
}
