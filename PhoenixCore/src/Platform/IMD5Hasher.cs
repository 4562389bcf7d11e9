namespace Phoenix.Core.Security
{
    public partial interface IMD5Hasher
    {
    }
}
