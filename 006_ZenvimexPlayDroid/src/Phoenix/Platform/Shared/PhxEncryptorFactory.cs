/*
 * Creates IEncryptor instances chosen by EncryptorType, whose only member is Rijndael with value
 * 1.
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
