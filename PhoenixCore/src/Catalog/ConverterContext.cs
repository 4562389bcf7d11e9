namespace Phoenix.Core
{
    public partial class ConverterContext
    {
    }
}
