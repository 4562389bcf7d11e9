/*
 * Contract that builds an IDecryptor for the requested DecryptorType.
 */
using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
    public interface IDecryptorFactory
    {
        IDecryptor CreateDecryptor(DecryptorType decryptorType);
    }
}
