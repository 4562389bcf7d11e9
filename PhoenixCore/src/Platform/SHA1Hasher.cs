namespace Phoenix.Core.Security
{
    public partial class SHA1Hasher
    {
    }
}
