/*
 * Declares factory contracts that create an encryptor or decryptor for a requested algorithm type.
 * Each type enum defines only Rijndael, valued 1, so the default value 0 matches no member.
 */
using MvvmCross;
using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
    public interface IEncryptorFactory
    {
        IEncryptor CreateEncryptor(EncryptorType encryptorType);
    }

    public enum EncryptorType
    {
        Rijndael = 1,
    }

    public interface IDecryptorFactory
    {
        IDecryptor CreateDecryptor(DecryptorType decryptorType);
    }

    public enum DecryptorType
    {
        Rijndael = 1,
    }
}
