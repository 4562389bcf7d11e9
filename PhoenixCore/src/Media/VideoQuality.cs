namespace Phoenix.Core
{
    /// <summary>
    /// Stream quality: the user's choice per connection type (Low, High, Best) and the quality
    /// reported for a stream (SD, HD). The names go to the headend as text.
    /// </summary>
    public enum VideoQuality
    {
        Low,
        High,
        Best,
        SD,
        HD
    }
}
