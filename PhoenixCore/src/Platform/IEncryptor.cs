namespace Phoenix.Core.Security
{
    /// <summary>
    /// An encryptor that the platform's encryptor factory makes for an encryptor type.
    /// </summary>
    public interface IEncryptor
    {
    }

    /// <summary>
    /// A decryptor that the platform's decryptor factory makes for a decryptor type.
    /// </summary>
    public interface IDecryptor
    {
    }
}
