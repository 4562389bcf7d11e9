namespace Zenvimex.Go.Droid
{
    /// <summary>
    /// Names the app head's assembly to the setup (its converters are looked up there); nothing of
    /// it is trimmed, as no linker runs here.
    /// </summary>
    public class LinkerPleaseInclude
    {
    }
}
