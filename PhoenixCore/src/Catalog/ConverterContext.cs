namespace Phoenix.Core
{
    public class ConverterContext
    {
    }
}
