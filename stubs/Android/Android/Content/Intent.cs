// Stand-in for Xamarin.Android's Android.Content.Intent, IntentFilter and ComponentName: an intent
// carries its action, component, data, type, flags, categories and extras; a filter matches them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        MultipleTask = 0x08000000,
        ClearTop = 0x04000000,
        ForwardResult = 0x02000000,
        PreviousIsTop = 0x01000000,
        ExcludeFromRecents = 0x00800000,
        BroughtToFront = 0x00400000,
        ResetTaskIfNeeded = 0x00200000,
        LaunchedFromHistory = 0x00100000,
        ClearWhenTaskReset = 0x00080000,
        NoUserAction = 0x00040000,
        ReorderToFront = 0x00020000,
        NoAnimation = 0x00010000,
        ClearTask = 0x00008000,
        TaskOnHome = 0x00004000,
    }

    public partial class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSearch = "android.intent.action.SEARCH";
        public const string ActionAssist = "android.intent.action.ASSIST";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionGlobalButton = "android.intent.action.GLOBAL_BUTTON";
        public const string ActionPackageAdded = "android.intent.action.PACKAGE_ADDED";
        public const string ActionPackageRemoved = "android.intent.action.PACKAGE_REMOVED";
        public const string ActionPackageReplaced = "android.intent.action.PACKAGE_REPLACED";
        public const string ActionPackageChanged = "android.intent.action.PACKAGE_CHANGED";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryLeanbackLauncher = "android.intent.category.LEANBACK_LAUNCHER";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryRemotePlayback = "android.media.intent.category.REMOTE_PLAYBACK";
        public const string ExtraKeyEvent = "android.intent.extra.KEY_EVENT";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly List<string> _categories = new List<string>();
        Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri data)
        {
            Action = action;
            Data = data;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Component = other.Component;
            Data = other.Data;
            Type = other.Type;
            Flags = other.Flags;
            Package = other.Package;
            _categories.AddRange(other._categories);
            if (other._extras != null)
            {
                _extras = new Bundle(other._extras);
            }
        }

        public string Action { get; set; }

        public ComponentName Component { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString
        {
            get { return Data?.ToString(); }
        }

        public string Type { get; set; }

        public string Package { get; set; }

        public ActivityFlags Flags { get; set; }

        public ICollection<string> Categories
        {
            get { return _categories.Count == 0 ? null : _categories.ToList(); }
        }

        /// <summary>
        /// A copy of the extras, or null when there are none.
        /// </summary>
        public Bundle Extras
        {
            get { return _extras == null ? null : new Bundle(_extras); }
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
            return this;
        }

        public Intent SetClassName(string packageName, string className)
        {
            Component = new ComponentName(packageName, className);
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!_categories.Contains(category))
            {
                _categories.Add(category);
            }

            return this;
        }

        public bool HasCategory(string category)
        {
            return _categories.Contains(category);
        }

        Bundle Bag
        {
            get { return _extras ?? (_extras = new Bundle()); }
        }

        public Intent PutExtra(string name, string value) { Bag.PutString(name, value); return this; }

        public Intent PutExtra(string name, int value) { Bag.PutInt(name, value); return this; }

        public Intent PutExtra(string name, long value) { Bag.PutLong(name, value); return this; }

        public Intent PutExtra(string name, bool value) { Bag.PutBoolean(name, value); return this; }

        public Intent PutExtra(string name, float value) { Bag.PutFloat(name, value); return this; }

        public Intent PutExtra(string name, double value) { Bag.PutDouble(name, value); return this; }

        public Intent PutExtra(string name, string[] value) { Bag.PutStringArray(name, value); return this; }

        public Intent PutExtra(string name, Bundle value) { Bag.PutBundle(name, value); return this; }

        public Intent PutExtra(string name, IParcelable value) { Bag.PutParcelable(name, value); return this; }

        public Intent PutExtras(Bundle extras) { Bag.PutAll(extras); return this; }

        public Intent ReplaceExtras(Bundle extras) { _extras = extras == null ? null : new Bundle(extras); return this; }

        /// <summary>
        /// Unlike Android's Intent, which drops its extras bundle once the last extra is removed,
        /// this keeps an empty bundle. Extras then gives an empty bundle instead of null, and
        /// ToString still reports "(has extras)".
        /// </summary>
        public void RemoveExtra(string name) => _extras?.Remove(name);

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);

        public string GetStringExtra(string name) => _extras?.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);

        public long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);

        public float GetFloatExtra(string name, float defaultValue) => _extras == null ? defaultValue : _extras.GetFloat(name, defaultValue);

        public double GetDoubleExtra(string name, double defaultValue) => _extras == null ? defaultValue : _extras.GetDouble(name, defaultValue);

        public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);

        public Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);

        public Java.Lang.Object GetParcelableExtra(string name) => _extras?.GetParcelable(name);

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (_categories.Count > 0) parts.Add("cat=[" + string.Join(",", _categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Package != null) parts.Add("pkg=" + Package);
            if (Component != null) parts.Add("cmp=" + Component.FlattenToShortString());
            if (_extras != null) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>
    /// Which intents a component or receiver answers: actions, categories and data schemes.
    /// </summary>
    public partial class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        readonly List<string> _categories = new List<string>();
        readonly List<string> _schemes = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public int Priority { get; set; }

        public void AddAction(string action)
        {
            if (!_actions.Contains(action))
            {
                _actions.Add(action);
            }
        }

        public void AddCategory(string category)
        {
            if (!_categories.Contains(category))
            {
                _categories.Add(category);
            }
        }

        public void AddDataScheme(string scheme)
        {
            if (!_schemes.Contains(scheme))
            {
                _schemes.Add(scheme);
            }
        }

        public bool HasAction(string action)
        {
            return _actions.Contains(action);
        }

        public int CountActions()
        {
            return _actions.Count;
        }

        public string GetAction(int index)
        {
            return _actions[index];
        }

        /// <summary>
        /// Whether the intent passes: its action is one of the filter's, each of its categories is
        /// the filter's, and its data's scheme is one of the filter's (no data where the filter has none).
        /// </summary>
        public bool Matches(Intent intent)
        {
            if (intent.Action != null ? !_actions.Contains(intent.Action) : _actions.Count == 0)
            {
                return false;
            }

            if (intent.Categories != null && intent.Categories.Any(c => !_categories.Contains(c)))
            {
                return false;
            }

            // Only the data scheme is tested here: the intent's Type is never looked at, and the
            // filter keeps no MIME types, hosts or paths. Android's IntentFilter also tests the
            // type, so there an intent with a type but no data fails a filter that names no types,
            // while it passes here.
            var scheme = intent.Data?.Scheme;
            return _schemes.Count == 0 ? scheme == null : scheme != null && _schemes.Contains(scheme);
        }
    }

    /// <summary>
    /// The package and class of a component.
    /// </summary>
    public sealed partial class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// Null names are accepted here, and a null context gives a null package. Android's
        /// ComponentName throws a NullPointerException for a null package or class name.
        /// </summary>
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public ComponentName(Context packageContext, string className) : this(packageContext?.PackageName, className)
        {
        }

        public ComponentName(Context packageContext, Type type) : this(packageContext?.PackageName, Android.App.ComponentTypes.JavaName(type))
        {
            ManagedType = type;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public string ShortClassName
        {
            get { return PackageName != null && ClassName.StartsWith(PackageName + ".", StringComparison.Ordinal) ? ClassName.Substring(PackageName.Length) : ClassName; }
        }

        internal Type ManagedType { get; }

        public string FlattenToString()
        {
            return PackageName + "/" + ClassName;
        }

        public string FlattenToShortString()
        {
            return PackageName + "/" + ShortClassName;
        }

        public override bool Equals(object obj)
        {
            return obj is ComponentName other && other.PackageName == PackageName && other.ClassName == ClassName;
        }

        public override int GetHashCode()
        {
            return (PackageName + "/" + ClassName).GetHashCode();
        }

        public override string ToString()
        {
            return "ComponentInfo{" + FlattenToString() + "}";
        }
    }
}
