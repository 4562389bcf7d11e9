namespace Phoenix.Core.Security
{
    public class SHA1Hasher
    {
    }
}
