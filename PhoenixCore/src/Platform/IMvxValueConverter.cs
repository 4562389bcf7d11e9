namespace Phoenix.Core
{
    public partial interface IMvxValueConverter<TFrom, TTo>
    {
    }
}
