namespace Phoenix.Core.Security
{
    /// <summary>
    /// The platform's Rijndael encryptor, which the apps register; nothing in the program
    /// encrypts through it yet.
    /// </summary>
    public interface IRijndaelEncryptor : IEncryptor
    {
    }

    /// <summary>
    /// The platform's Rijndael decryptor, which the apps register; nothing in the program
    /// decrypts through it yet.
    /// </summary>
    public interface IRijndaelDecryptor : IDecryptor
    {
    }

    public class RijndaelEncryptor : IRijndaelEncryptor
    {
    }

    public class RijndaelDecryptor : IRijndaelDecryptor
    {
    }
}
