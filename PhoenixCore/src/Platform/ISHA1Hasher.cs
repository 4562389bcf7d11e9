namespace Phoenix.Core.Security
{
    public partial interface ISHA1Hasher
    {
    }
}
