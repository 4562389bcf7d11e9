namespace Phoenix.Core.Security
{
    public interface ISHA1Hasher
    {
    }
}
