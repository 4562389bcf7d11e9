using Phoenix.Core.Security;

namespace Phoenix.Platform.Shared
{
  public interface IDecryptorFactory
  {
    /// <summary>
    /// Returns a decryptor for the requested algorithm.
    /// </summary>
    IDecryptor CreateDecryptor(DecryptorType decryptorType);
  }
}
