// Stand-in for Xamarin.Android's Android.Runtime.ResourceIdManager and ResourceDesignerAttribute:
// merges the Resource classes of the loaded parts into one id table, as Android merges a library's
// resources into the app's: an app designer's constant ids win, the settable ids of library designers
// take the id of the same kind and name, or a fresh one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed partial class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    public static partial class ResourceIdManager
    {
        static readonly object Gate = new object();
        static readonly Dictionary<int, KeyValuePair<string, string>> Names = new Dictionary<int, KeyValuePair<string, string>>();
        static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        static List<Assembly> _parts = new List<Assembly>();
        static bool _done;
        static bool _running;
        static int _nextId = 0x7e010000;
        static Assembly _app;

        /// <summary>
        /// Builds the table again when a process starts an app, over the parts loaded for that app,
        /// the app's own designer first and other apps' designers left out; the library ids are set
        /// at once, so no caller reads an id of the table before.
        /// </summary>
        internal static void Reset(Assembly app)
        {
            lock (Gate)
            {
                Names.Clear();
                Ids.Clear();
                _parts = new List<Assembly>();
                _done = false;
                _nextId = 0x7e010000;
                _app = app;
            }

            UpdateIdValues();
        }

        /// <summary>
        /// Builds the id table over every loaded part's Resource class and sets the library ids;
        /// runs once, on first use.
        /// </summary>
        public static void UpdateIdValues()
        {
            lock (Gate)
            {
                if (_done || _running)
                {
                    return;
                }

                _running = true;
                try
                {
                    Build();
                    _done = true;
                }
                finally
                {
                    _running = false;
                }
            }
        }

        /// <summary>
        /// The assemblies that carry resources, the application's first.
        /// </summary>
        internal static IReadOnlyList<Assembly> Parts
        {
            get
            {
                UpdateIdValues();
                return _parts;
            }
        }

        internal static bool TryGetName(int id, out string kind, out string name)
        {
            UpdateIdValues();
            lock (Gate)
            {
                if (Names.TryGetValue(id, out var entry))
                {
                    kind = entry.Key;
                    name = entry.Value;
                    return true;
                }
            }

            kind = name = null;
            return false;
        }

        /// <summary>
        /// The id of a resource by its designer kind (Layout, Id, String, …) and name; 0 if none.
        /// </summary>
        internal static int GetId(string kind, string name)
        {
            UpdateIdValues();
            lock (Gate)
            {
                return Ids.TryGetValue(kind + "/" + name, out var id) ? id : 0;
            }
        }

        /// <summary>
        /// The id of a resource, made on first sight for one that no designer lists (an "@+id" of a layout).
        /// </summary>
        internal static int GetOrAddId(string kind, string name)
        {
            UpdateIdValues();
            lock (Gate)
            {
                return Ids.TryGetValue(kind + "/" + name, out var id) ? id : Register(kind, name, _nextId++);
            }
        }

        static int Register(string kind, string name, int id)
        {
            Ids[kind + "/" + name] = id;
            if (!Names.ContainsKey(id))
            {
                Names[id] = new KeyValuePair<string, string>(kind, name);
            }

            return id;
        }

        static void Build()
        {
            var designers = new List<KeyValuePair<Type, bool>>();
            foreach (var assembly in Android.App.ComponentTypes.Assemblies)
            {
                var attribute = assembly.GetCustomAttribute<ResourceDesignerAttribute>();
                var type = attribute != null
                    ? assembly.GetType(attribute.FullName)
                    : Android.App.ComponentTypes.TypesOf(assembly).FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
                if (type != null && !(attribute != null && attribute.IsApplication && _app != null && assembly != _app))
                {
                    designers.Add(new KeyValuePair<Type, bool>(type, attribute != null && attribute.IsApplication));
                }
            }

            designers = designers.OrderBy(d => d.Key.Assembly == _app ? 0 : d.Value ? 1 : 2).ToList();
            _parts = designers.Select(d => d.Key.Assembly).Distinct().ToList();

            const BindingFlags Statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var kind in designers.SelectMany(d => d.Key.GetNestedTypes()).Where(k => k.Name != "Styleable"))
            {
                foreach (var field in kind.GetFields(Statics).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    // An id keeps the name it was first given; a name, the first id (the running app's).
                    var id = (int)field.GetRawConstantValue();
                    Ids.TryAdd(kind.Name + "/" + field.Name, id);
                    Names.TryAdd(id, new KeyValuePair<string, string>(kind.Name, field.Name));
                }
            }

            foreach (var designer in designers.Select(d => d.Key))
            {
                var oldAttributes = new Dictionary<int, int>();
                foreach (var kind in designer.GetNestedTypes().Where(k => k.Name != "Styleable"))
                {
                    foreach (var field in kind.GetFields(Statics).Where(f => !f.IsLiteral && !f.IsInitOnly && f.FieldType == typeof(int)))
                    {
                        var key = kind.Name + "/" + field.Name;
                        var id = Ids.TryGetValue(key, out var known) ? known : Register(kind.Name, field.Name, _nextId++);
                        if (kind.Name == "Attribute")
                        {
                            oldAttributes[(int)field.GetValue(null)] = id;
                        }

                        field.SetValue(null, id);
                    }
                }

                var styleable = designer.GetNestedType("Styleable");
                foreach (var field in styleable?.GetFields(Statics).Where(f => f.FieldType == typeof(int[])) ?? Enumerable.Empty<FieldInfo>())
                {
                    var values = (int[])field.GetValue(null);
                    for (int i = 0; values != null && i < values.Length; i++)
                    {
                        values[i] = oldAttributes.TryGetValue(values[i], out var id) ? id : values[i];
                    }
                }
            }
        }
    }
}
