namespace Phoenix.Core.Security
{
    public class MD5Hasher
    {
    }
}
