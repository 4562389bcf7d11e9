namespace Phoenix.Platform.Shared
{
  public enum EncryptorType
  {
    /// <summary>
    /// Starts at 1, so a default of 0 matches no encryptor.
    /// </summary>
    Rijndael = 1,
  }
}
