using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's fonts by name. An alias names a font file among the app's assets ("fonts/...")
    /// or another alias; any other name is a system family. No name uses the "default" alias, else
    /// the system's default font. Each font is loaded once.
    /// </summary>
    public class PhxTypefaceStore : IPhxTypefaceStore
    {
        public const string DefaultAlias = "default";

        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly Dictionary<string, Typeface> _loaded = new Dictionary<string, Typeface>(StringComparer.Ordinal);

        public void SetAlias(string alias, string name)
        {
            lock (_lock)
            {
                _aliases[alias] = name;
            }
        }

        public Typeface TypefaceForName(string name)
        {
            lock (_lock)
            {
                var resolved = Resolve(string.IsNullOrEmpty(name) ? DefaultAlias : name);
                if (resolved == null)
                {
                    return Typeface.Default;
                }

                if (!_loaded.TryGetValue(resolved, out var typeface))
                {
                    typeface = IsFontFile(resolved)
                        ? Typeface.CreateFromAsset(Application.Context.Assets, "fonts/" + resolved)
                        : Typeface.Create(resolved, TypefaceStyle.Normal);
                    _loaded[resolved] = typeface;
                }

                return typeface;
            }
        }

        // Callers hold _lock. Follows aliases to a font file or family; null when nothing names one.
        private string Resolve(string name)
        {
            for (var hops = 0; hops < 8; hops++)
            {
                if (!_aliases.TryGetValue(name, out var target))
                {
                    return IsFontFile(name) || name != DefaultAlias ? name : null;
                }

                name = target;
            }

            return null;
        }

        private static bool IsFontFile(string name)
        {
            return name.EndsWith(".otf", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase);
        }
    }
}
