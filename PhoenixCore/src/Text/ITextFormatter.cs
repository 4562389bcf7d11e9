namespace Phoenix.Core
{
    /// <summary>
    /// Turns a value into display text following a format. Formatters are registered with the
    /// formatted text factory under an id and used through it.
    /// </summary>
    public interface ITextFormatter
    {
        IFormattedText Format(string format, object value);
    }
}
