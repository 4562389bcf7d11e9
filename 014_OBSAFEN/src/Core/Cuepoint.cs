namespace OBSAFEN.Core
{
    public class Cuepoint
    {
    }
}
