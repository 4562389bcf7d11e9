namespace Phoenix.Core.Security
{
    public partial class MD5Hasher
    {
    }
}
