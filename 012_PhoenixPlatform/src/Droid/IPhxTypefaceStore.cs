/*
 * Contract that resolves typefaces by name and can register an alias for an existing name.
 */
using Android.Graphics;

namespace Phoenix.Platform.Droid
{
    public interface IPhxTypefaceStore
    {
        Typeface TypefaceForName(string name);
        void SetAlias(string alias, string name);
    }
}
