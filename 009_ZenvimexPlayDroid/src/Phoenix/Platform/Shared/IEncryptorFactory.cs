using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
  public interface IEncryptorFactory
  {
    /// <summary>
    /// Returns an encryptor for the requested algorithm.
    /// </summary>
    IEncryptor CreateEncryptor(EncryptorType encryptorType);
  }
}
