/*
 * Contract that builds an IEncryptor for the requested EncryptorType.
 */
using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
    public interface IEncryptorFactory
    {
        IEncryptor CreateEncryptor(EncryptorType encryptorType);
    }
}
