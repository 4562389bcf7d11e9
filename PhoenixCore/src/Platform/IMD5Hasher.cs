namespace Phoenix.Core.Security
{
    public interface IMD5Hasher
    {
    }
}
