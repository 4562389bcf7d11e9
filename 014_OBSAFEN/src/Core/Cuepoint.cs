namespace OBSAFEN.Core
{
    public partial class Cuepoint
    {
    }
}
