namespace Phoenix.Core
{
    public interface IMvxValueConverter<TFrom, TTo>
    {
    }
}
