namespace Phoenix.Platform.Shared
{
  public enum DecryptorType
  {
    /// <summary>
    /// Starts at 1, so a default of 0 matches no decryptor.
    /// </summary>
    Rijndael = 1,
  }
}
