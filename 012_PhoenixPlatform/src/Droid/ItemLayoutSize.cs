/*
 * Three item layout sizing modes, in declaration order: EMPTY, WRAP and MATCH.
 */
namespace Phoenix.Platform.Droid
{
    public enum ItemLayoutSize
    {
        EMPTY, WRAP, MATCH
    }
}
