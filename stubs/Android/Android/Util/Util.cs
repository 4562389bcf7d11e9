// Stand-in for Xamarin.Android's Android.Util: the log, display metrics, unit conversion and the
// attribute set that layout inflation gives a view's constructor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Util
{
    /// <summary>
    /// The log (logcat). Lines go to the trace listeners.
    /// </summary>
    public static partial class Log
    {
        static int Write(string level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            System.Diagnostics.Trace.WriteLine(line);
            // Gives the length in characters of the whole formatted line, level and tag included,
            // while Android's Log gives the number of bytes written.
            return line.Length;
        }

        public static int Verbose(string tag, string msg) => Write("V", tag, msg);

        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Info(string tag, string format, params object[] args) => Write("I", tag, string.Format(format, args));

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Error(string tag, string format, params object[] args) => Write("E", tag, string.Format(format, args));

        public static int Wtf(string tag, string msg) => Write("F", tag, msg);
    }

    /// <summary>
    /// The display's size and density: a 1080p screen at density 2 unless the host changes it.
    /// </summary>
    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed starting values, while a new DisplayMetrics on Android starts with every
        /// field at zero.
        /// </summary>
        public int WidthPixels { get; set; } = 1920;

        public int HeightPixels { get; set; } = 1080;

        public float Density { get; set; } = 2f;

        public float ScaledDensity { get; set; } = 2f;

        public int DensityDpi { get; set; } = 320;

        public float Xdpi { get; set; } = 320f;

        public float Ydpi { get; set; } = 320f;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public partial class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                // Px and any unit not listed give the value unchanged here, while Android gives 0
                // for a unit it does not know.
                default: return value;
            }
        }
    }

    /// <summary>
    /// The attributes of a layout element, by name and namespace.
    /// </summary>
    public partial interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }

        string PositionDescription { get; }

        string GetAttributeName(int index);

        string GetAttributeNamespace(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceURI, string name);

        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);

        int GetAttributeResourceValue(int index, int defaultValue);

        int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);

        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);

        float GetAttributeFloatValue(string namespaceURI, string attribute, float defaultValue);

        int GetAttributeNameResource(int index);

        string IdAttribute { get; }

        int GetIdAttributeResourceValue(int defaultValue);

        string ClassAttribute { get; }

        int StyleAttribute { get; }
    }

    /// <summary>
    /// The attribute set of one element of a layout XML.
    /// </summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly List<XAttribute> _attributes;
        readonly string _position;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            var line = (System.Xml.IXmlLineInfo)element;
            _position = "<" + element.Name.LocalName + "> at line " + line.LineNumber;
        }

        public int AttributeCount => _attributes.Count;

        public string PositionDescription => _position;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeNamespace(int index) => _attributes[index].Name.NamespaceName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        /// <summary>
        /// The value of the attribute; the app namespace matches res-auto and the package's own namespace.
        /// </summary>
        public string GetAttributeValue(string namespaceURI, string name)
        {
            var app = namespaceURI == Content.Res.Resources.AppNamespace;
            return _attributes.FirstOrDefault(a => a.Name.LocalName == name
                && (a.Name.NamespaceName == (namespaceURI ?? string.Empty) || app && IsAppNamespace(a.Name.NamespaceName)))?.Value;
        }

        static bool IsAppNamespace(string ns)
        {
            return ns.StartsWith("http://schemas.android.com/apk/res/", StringComparison.Ordinal) && ns != Content.Res.Resources.AndroidNamespace;
        }

        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var id = Content.Res.Resources.ReferenceId(GetAttributeValue(namespaceURI, attribute));
            return id == 0 ? defaultValue : id;
        }

        public int GetAttributeResourceValue(int index, int defaultValue)
        {
            var id = Content.Res.Resources.ReferenceId(GetAttributeValue(index));
            return id == 0 ? defaultValue : id;
        }

        public int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue)
        {
            // Hex text such as 0x10 fails to parse and gives the default here, while Android's
            // compiled layouts store it as the integer 16.
            return int.TryParse(GetAttributeValue(namespaceURI, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue)
        {
            var value = GetAttributeValue(namespaceURI, attribute);
            return value == null ? defaultValue : value == "true";
        }

        public float GetAttributeFloatValue(string namespaceURI, string attribute, float defaultValue)
        {
            return float.TryParse(GetAttributeValue(namespaceURI, attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public int GetAttributeNameResource(int index)
        {
            // Attributes in the android namespace give 0 here, while Android gives their
            // android.R.attr identifier.
            return _attributes[index].Name.NamespaceName == Content.Res.Resources.AndroidNamespace ? 0 : ResourceIdManager.GetId("Attribute", _attributes[index].Name.LocalName);
        }

        public string IdAttribute => GetAttributeValue(Content.Res.Resources.AndroidNamespace, "id");

        public int GetIdAttributeResourceValue(int defaultValue) => GetAttributeResourceValue(Content.Res.Resources.AndroidNamespace, "id", defaultValue);

        public string ClassAttribute => GetAttributeValue(null, "class");

        public int StyleAttribute => Content.Res.Resources.ReferenceId(GetAttributeValue(null, "style"));
    }
}
