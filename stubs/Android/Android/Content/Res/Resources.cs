// Stand-in for Xamarin.Android's Android.Content.Res.Resources, Configuration and TypedArray. Values
// come from the Resources/values/*.xml files that the loaded parts embed (the app's over the
// libraries'), layouts from their Resources/layout/*.xml, ids from ResourceIdManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public partial class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
        }

        public Configuration(Configuration other)
        {
            Orientation = other.Orientation;
            ScreenWidthDp = other.ScreenWidthDp;
            ScreenHeightDp = other.ScreenHeightDp;
            SmallestScreenWidthDp = other.SmallestScreenWidthDp;
            DensityDpi = other.DensityDpi;
            FontScale = other.FontScale;
            Locale = other.Locale;
        }

        public Orientation Orientation { get; set; }

        public int ScreenWidthDp { get; set; }

        public int ScreenHeightDp { get; set; }

        public int SmallestScreenWidthDp { get; set; }

        public int DensityDpi { get; set; }

        public float FontScale { get; set; } = 1f;

        public Java.Util.Locale Locale { get; set; }
    }

    public partial class Resources : Java.Lang.Object
    {
        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        internal const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>
        {
            { "anim", "Animation" }, { "animator", "Animator" }, { "array", "Array" }, { "attr", "Attribute" },
            { "bool", "Boolean" }, { "color", "Color" }, { "dimen", "Dimension" }, { "drawable", "Drawable" },
            { "font", "Font" }, { "fraction", "Fraction" }, { "id", "Id" }, { "integer", "Integer" }, { "interpolator", "Interpolator" },
            { "layout", "Layout" }, { "menu", "Menu" }, { "mipmap", "Mipmap" }, { "plurals", "Plurals" },
            { "raw", "Raw" }, { "string", "String" }, { "style", "Style" }, { "styleable", "Styleable" },
            { "transition", "Transition" }, { "xml", "Xml" },
        };

        static Lazy<Dictionary<string, object>> Values = new Lazy<Dictionary<string, object>>(LoadValues);

        internal static readonly Resources App = new Resources();

        public Resources()
        {
            DisplayMetrics = new DisplayMetrics();
            Configuration = new Configuration
            {
                Orientation = DisplayMetrics.WidthPixels >= DisplayMetrics.HeightPixels ? Orientation.Landscape : Orientation.Portrait,
                ScreenWidthDp = (int)(DisplayMetrics.WidthPixels / DisplayMetrics.Density),
                ScreenHeightDp = (int)(DisplayMetrics.HeightPixels / DisplayMetrics.Density),
                DensityDpi = DisplayMetrics.DensityDpi,
            };
            Configuration.SmallestScreenWidthDp = Math.Min(Configuration.ScreenWidthDp, Configuration.ScreenHeightDp);
        }

        /// <summary>
        /// This gives the app's own resources, so app ids resolve through it; Android's system
        /// resources hold only the framework's.
        /// </summary>
        public static Resources System
        {
            get { return App; }
        }

        public DisplayMetrics DisplayMetrics { get; }

        public Configuration Configuration { get; internal set; }

        public string GetString(int id)
        {
            return Unescape((string)Value(id, "String"));
        }

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return JavaFormat(GetString(id), formatArgs);
        }

        public string GetText(int id)
        {
            return GetString(id);
        }

        public Color GetColor(int id)
        {
            return ParseColor((string)Value(id, "Color"));
        }

        /// <summary>
        /// The theme is ignored, so no theme attribute is resolved, unlike Android.
        /// </summary>
        public Color GetColor(int id, Theme theme)
        {
            return GetColor(id);
        }

        public float GetDimension(int id)
        {
            return ParseDimension((string)Value(id, "Dimension"));
        }

        public int GetDimensionPixelSize(int id)
        {
            var value = GetDimension(id);
            var size = (int)Math.Round(value);
            // Math.Round rounds halves to even, so 2.5 px gives 2 here, where Android rounds
            // halves away from zero to 3. A nonzero value that rounds to 0, such as 0.4, still
            // gives 1 or -1 as on Android.
            return size == 0 && value != 0 ? Math.Sign(value) : size;
        }

        public int GetDimensionPixelOffset(int id)
        {
            return (int)GetDimension(id);
        }

        /// <summary>
        /// A fraction value ("50%" of base, "50%p" of pbase).
        /// </summary>
        public float GetFraction(int id, int @base, int pbase)
        {
            var text = Resolve((string)Value(id, "Fraction"), "Fraction").Trim();
            var parent = text.EndsWith("%p", StringComparison.Ordinal);
            var number = float.Parse(text.TrimEnd('p', '%'), CultureInfo.InvariantCulture) / (text.Contains("%") ? 100f : 1f);
            return number * (parent ? pbase : @base);
        }

        public int GetInteger(int id)
        {
            return int.Parse(Resolve((string)Value(id, "Integer"), "Integer"), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(int id)
        {
            return Resolve((string)Value(id, "Boolean"), "Boolean") == "true";
        }

        public string[] GetStringArray(int id)
        {
            return ((List<string>)Value(id, "Array")).Select(item => Unescape(Resolve(item, "String"))).ToArray();
        }

        public int[] GetIntArray(int id)
        {
            return ((List<string>)Value(id, "Array")).Select(item => int.Parse(Resolve(item, "Integer"), CultureInfo.InvariantCulture)).ToArray();
        }

        public Drawable GetDrawable(int id)
        {
            if (!ResourceIdManager.TryGetName(id, out var kind, out var name))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }

            return kind == "Color" ? new ColorDrawable(GetColor(id)) : (Drawable)new ResourceDrawable(id, kind, name);
        }

        public Drawable GetDrawable(int id, Theme theme)
        {
            return GetDrawable(id);
        }

        /// <summary>
        /// The id of "name", "type/name" or "package:type/name" (type given apart or in the name); 0 if none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // The package prefix and defPackage are dropped, so "android:string/ok" is sought
            // among the app's ids, whereas Android looks in the named package.
            var colon = name.IndexOf(':');
            name = colon >= 0 ? name.Substring(colon + 1) : name;
            var slash = name.IndexOf('/');
            var type = slash >= 0 ? name.Substring(0, slash) : defType;
            name = slash >= 0 ? name.Substring(slash + 1) : name;
            return type == null ? 0 : ResourceIdManager.GetId(KindOf(type), name.Replace('.', '_'));
        }

        public string GetResourceEntryName(int id)
        {
            return ResourceIdManager.TryGetName(id, out _, out var name) ? name : throw new NotFoundException("Unable to find resource ID #0x" + id.ToString("x"));
        }

        public string GetResourceTypeName(int id)
        {
            return ResourceIdManager.TryGetName(id, out var kind, out _) ? Kinds.First(k => k.Value == kind).Key : throw new NotFoundException("Unable to find resource ID #0x" + id.ToString("x"));
        }

        public string GetResourceName(int id)
        {
            return ActivityThreadPackage + ":" + GetResourceTypeName(id) + "/" + GetResourceEntryName(id);
        }

        static string ActivityThreadPackage
        {
            get { return Android.App.ActivityThread.Current?.PackageName ?? "app"; }
        }

        /// <summary>
        /// The designer kind (Layout, String, …) of an Android resource type (layout, string, …).
        /// </summary>
        internal static string KindOf(string androidType)
        {
            return Kinds.TryGetValue(androidType, out var kind) ? kind : androidType;
        }

        /// <summary>
        /// The id that a reference ("@string/x", "@+id/x", "@id/x") names; 0 for anything else.
        /// </summary>
        internal static int ReferenceId(string value)
        {
            if (value == null || !value.StartsWith("@", StringComparison.Ordinal) || value.StartsWith("@android:", StringComparison.Ordinal) || !value.Contains("/"))
            {
                return 0;
            }

            var add = value.StartsWith("@+", StringComparison.Ordinal);
            var slash = value.IndexOf('/');
            var kind = KindOf(value.Substring(add ? 2 : 1, slash - (add ? 2 : 1)));
            var name = value.Substring(slash + 1).Replace('.', '_');
            return add || kind == "Id" ? ResourceIdManager.GetOrAddId(kind, name) : ResourceIdManager.GetId(kind, name);
        }

        /// <summary>
        /// An attribute's text with string references resolved ("@string/x" gives the string).
        /// </summary>
        internal string ResolveText(string value)
        {
            if (value == null || !value.StartsWith("@", StringComparison.Ordinal))
            {
                return value != null && value.StartsWith("\\@", StringComparison.Ordinal) ? value.Substring(1) : value;
            }

            var id = ReferenceId(value);
            return id != 0 && ResourceIdManager.TryGetName(id, out var kind, out _) && kind == "String" ? GetString(id) : value;
        }

        internal float ParseDimension(string value)
        {
            value = Resolve(value, "Dimension");
            var match = Regex.Match(value ?? string.Empty, @"^\s*(-?[0-9.]+)\s*([a-z]*)\s*$");
            if (!match.Success)
            {
                throw new NotFoundException("Not a dimension: " + value);
            }

            var number = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            switch (match.Groups[2].Value)
            {
                case "dp":
                case "dip": return number * DisplayMetrics.Density;
                case "sp": return number * DisplayMetrics.ScaledDensity;
                case "pt": return number * DisplayMetrics.Xdpi / 72f;
                case "in": return number * DisplayMetrics.Xdpi;
                case "mm": return number * DisplayMetrics.Xdpi / 25.4f;
                default: return number;
            }
        }

        internal Color ParseColor(string value)
        {
            value = Resolve(value, "Color");
            switch (value)
            {
                case "@android:color/white": return Color.White;
                case "@android:color/black": return Color.Black;
                case "@android:color/transparent": return Color.Transparent;
                default: return Color.ParseColor(value);
            }
        }

        /// <summary>
        /// Follows references to other values of the kind ("@dimen/x" to the dimension's text).
        /// </summary>
        string Resolve(string value, string kind)
        {
            for (int depth = 0; depth < 8 && value != null && value.StartsWith("@", StringComparison.Ordinal) && !value.StartsWith("@android:", StringComparison.Ordinal); depth++)
            {
                var id = ReferenceId(value);
                value = id == 0 ? value : Value(id, kind) as string;
            }

            return value;
        }

        object Value(int id, string kind)
        {
            if (ResourceIdManager.TryGetName(id, out var actualKind, out var name) && Values.Value.TryGetValue(actualKind + "/" + name, out var value))
            {
                return value;
            }

            throw new NotFoundException("Resource ID #0x" + id.ToString("x") + (name != null ? " (" + actualKind + "/" + name + ")" : string.Empty) + " has no " + kind.ToLowerInvariant() + " value");
        }

        /// <summary>
        /// Every value of every part's Resources/values/*.xml, by kind and name; the first part (the app) wins.
        /// </summary>
        static Dictionary<string, object> LoadValues()
        {
            var values = new Dictionary<string, object>();
            foreach (var part in ResourceIdManager.Parts)
            {
                foreach (var file in part.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/", StringComparison.OrdinalIgnoreCase) && n.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                {
                    using (var stream = part.GetManifestResourceStream(file))
                    {
                        foreach (var element in XDocument.Load(stream).Root.Elements())
                        {
                            var type = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                            var name = ((string)element.Attribute("name"))?.Replace('.', '_');
                            if (type == null || name == null)
                            {
                                continue;
                            }

                            if (type.EndsWith("array", StringComparison.Ordinal))
                            {
                                values.TryAdd("Array/" + name, element.Elements("item").Select(i => i.Value).ToList());
                            }
                            else if (!element.HasElements)
                            {
                                // Elements with child elements are skipped, so a string with
                                // markup such as <b> has no value and GetString on it throws.
                                // Android returns its text.
                                values.TryAdd(KindOf(type) + "/" + name, element.Value.Trim());
                            }
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// The layout XML of a layout id, from the first part (the app first) that embeds it.
        /// </summary>
        internal static XDocument Layout(int id)
        {
            if (!ResourceIdManager.TryGetName(id, out var kind, out var name) || kind != "Layout")
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " is no layout");
            }

            var file = "Resources/layout/" + name + ".xml";
            foreach (var part in ResourceIdManager.Parts)
            {
                var found = part.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, file, StringComparison.OrdinalIgnoreCase));
                if (found != null)
                {
                    using (var stream = part.GetManifestResourceStream(found))
                    {
                        return XDocument.Load(stream, LoadOptions.SetLineInfo);
                    }
                }
            }

            throw new NotFoundException("No part embeds " + file);
        }

        static string Unescape(string text)
        {
            if (text == null)
            {
                return null;
            }

            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }

            // Runs of whitespace in unquoted text are kept, whereas Android's resource compiler
            // collapses them to one space; only a fully quoted string loses its quotes.
            return Regex.Replace(text, @"\\(u[0-9a-fA-F]{4}|.)", m =>
            {
                var c = m.Groups[1].Value;
                return c == "n" ? "\n" : c == "t" ? "\t" : c.Length == 5 ? ((char)Convert.ToInt32(c.Substring(1), 16)).ToString() : c;
            });
        }

        /// <summary>
        /// Java's String.format for the conversions that resource strings use (%s %d %f %x %%, %n, %1$s).
        /// </summary>
        internal static string JavaFormat(string format, object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(\d+\$)?([-#+ 0,(]*)(\d+)?(\.\d+)?([sSdfxXcb%n])", m =>
            {
                var conversion = m.Groups[5].Value;
                if (conversion == "%")
                {
                    return "%";
                }

                if (conversion == "n")
                {
                    return "\n";
                }

                var index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value.TrimEnd('$'), CultureInfo.InvariantCulture) - 1 : next++;
                // A missing argument prints "null" here, where Java throws
                // MissingFormatArgumentException. Also, %S is not upper-cased, and %b and %c print
                // the argument as plain text instead of true/false or a character.
                var arg = index < args.Length ? args[index] : null;
                var raw = arg is Java.Lang.Object j ? j.ManagedValue : arg;
                string text;
                switch (conversion)
                {
                    case "d": text = Convert.ToInt64(raw, CultureInfo.InvariantCulture).ToString(m.Groups[2].Value.Contains(",") ? "N0" : "D", CultureInfo.InvariantCulture); break;
                    case "f": text = Convert.ToDouble(raw, CultureInfo.InvariantCulture).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value.Substring(1) : "6"), CultureInfo.InvariantCulture); break;
                    case "x": case "X": text = Convert.ToInt64(raw, CultureInfo.InvariantCulture).ToString(conversion, CultureInfo.InvariantCulture); break;
                    default: text = Convert.ToString(raw, CultureInfo.InvariantCulture) ?? "null"; break;
                }

                var width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                // Zero padding goes before any sign, so "%04d" of -5 gives "00-5" here, where Java
                // gives "-005".
                return m.Groups[2].Value.Contains("-") ? text.PadRight(width) : text.PadLeft(width, m.Groups[2].Value.Contains("0") ? '0' : ' ');
            });
        }

        public partial class Theme : Java.Lang.Object
        {
        }

        public partial class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /// <summary>
    /// The values of a view's attributes for a list of attribute ids, as a styleable gives them.
    /// </summary>
    public partial class TypedArray : Java.Lang.Object
    {
        readonly Resources _resources;
        readonly string[] _values;

        internal TypedArray(Resources resources, IAttributeSet set, int[] attrs)
        {
            _resources = resources;
            _values = new string[attrs.Length];
            // Only the attribute as written in the XML is read; values from a style or the theme
            // are never applied, unlike Android's obtainStyledAttributes.
            for (int i = 0; i < attrs.Length && set != null; i++)
            {
                if (ResourceIdManager.TryGetName(attrs[i], out var kind, out var name) && kind == "Attribute")
                {
                    _values[i] = set.GetAttributeValue(Resources.AppNamespace, name) ?? set.GetAttributeValue(Resources.AndroidNamespace, name);
                }
            }
        }

        public int Length()
        {
            return _values.Length;
        }

        public int IndexCount
        {
            get { return _values.Count(v => v != null); }
        }

        public int GetIndex(int at)
        {
            return Enumerable.Range(0, _values.Length).Where(i => _values[i] != null).ElementAt(at);
        }

        public bool HasValue(int index)
        {
            return _values[index] != null;
        }

        public string GetString(int index)
        {
            return _resources.ResolveText(_values[index]);
        }

        public string GetText(int index)
        {
            return GetString(index);
        }

        public bool GetBoolean(int index, bool defValue)
        {
            // GetBoolean, GetInt and GetFloat read the raw text without resolving references. So
            // "@bool/x" reads false and "@integer/x" fails to parse, whereas Android resolves
            // them.
            return _values[index] == null ? defValue : _values[index] == "true";
        }

        public int GetInt(int index, int defValue)
        {
            return _values[index] == null ? defValue : int.Parse(_values[index], CultureInfo.InvariantCulture);
        }

        public int GetInteger(int index, int defValue)
        {
            return GetInt(index, defValue);
        }

        public float GetFloat(int index, float defValue)
        {
            return _values[index] == null ? defValue : float.Parse(_values[index], CultureInfo.InvariantCulture);
        }

        public float GetDimension(int index, float defValue)
        {
            return _values[index] == null ? defValue : _resources.ParseDimension(_values[index]);
        }

        public int GetDimensionPixelSize(int index, int defValue)
        {
            // Unlike GetDimensionPixelSize on Resources, a nonzero value that rounds to 0, such as
            // 0.4, gives 0 here, and halves round to even. Android gives at least 1 px and rounds
            // halves away from zero.
            return _values[index] == null ? defValue : (int)Math.Round(_resources.ParseDimension(_values[index]));
        }

        public int GetDimensionPixelOffset(int index, int defValue)
        {
            return _values[index] == null ? defValue : (int)_resources.ParseDimension(_values[index]);
        }

        public int GetResourceId(int index, int defValue)
        {
            var id = Resources.ReferenceId(_values[index]);
            return id == 0 ? defValue : id;
        }

        public Color GetColor(int index, Color defValue)
        {
            return _values[index] == null ? defValue : _resources.ParseColor(_values[index]);
        }

        /// <summary>
        /// Nothing happens, so the array stays readable afterwards, whereas Android throws on any
        /// call to a recycled TypedArray.
        /// </summary>
        public void Recycle()
        {
        }
    }
}
