// Stand-in only (no Xamarin.Android counterpart): finds the loaded parts and their types by the
// names that layouts, manifests and intents use, as Xamarin.Android's type maps do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.App
{
    internal static class ComponentTypes
    {
        static readonly object Gate = new object();
        static List<Assembly> _assemblies;
        static Dictionary<string, Type> _byName;

        static ComponentTypes()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (sender, e) =>
            {
                lock (Gate)
                {
                    _assemblies = null;
                    _byName = null;
                }
            };
        }

        /// <summary>
        /// The loaded assemblies built on this stand-in, with the ones they reference (loaded here).
        /// </summary>
        public static IReadOnlyList<Assembly> Assemblies
        {
            get
            {
                lock (Gate)
                {
                    return _assemblies ?? (_assemblies = FindAssemblies());
                }
            }
        }

        public static IEnumerable<Type> Types
        {
            get { return Assemblies.SelectMany(TypesOf); }
        }

        /// <summary>
        /// A type by Java or C# full name, the namespace matched case-insensitively (as Xamarin.Android
        /// lowercases namespaces into Java package names); [Register] names count too.
        /// </summary>
        public static Type Find(string name)
        {
            lock (Gate)
            {
                if (_byName == null)
                {
                    _byName = new Dictionary<string, Type>();
                    foreach (var type in Assemblies.SelectMany(TypesOf).Where(t => !t.IsGenericTypeDefinition && !t.IsNested))
                    {
                        _byName.TryAdd(Key(type.FullName), type);
                        var register = type.GetCustomAttribute<RegisterAttribute>(false);
                        if (register != null)
                        {
                            _byName.TryAdd(Key(register.Name.Replace('/', '.')), type);
                        }

                        var named = ComponentName(type);
                        if (named != null)
                        {
                            _byName.TryAdd(Key(named), type);
                        }
                    }
                }

                return _byName.TryGetValue(Key(name.Replace('$', '.')), out var found) ? found : null;
            }
        }

        /// <summary>
        /// The Java class name of a managed type: its registered or manifest name, else its full name
        /// with a lowercased namespace.
        /// </summary>
        public static string JavaName(Type type)
        {
            var register = type.GetCustomAttribute<RegisterAttribute>(false);
            if (register != null)
            {
                return register.Name.Replace('/', '.');
            }

            // For a type with neither [Register] nor a component Name, this gives the lowercased
            // namespace plus the type name. That matches Xamarin.Android's lowercase-namespace
            // naming option, not its default, which builds a hashed (crc64) package name.
            return ComponentName(type) ?? (type.Namespace == null ? type.Name : type.Namespace.ToLowerInvariant() + "." + type.Name);
        }

        static string ComponentName(Type type)
        {
            return type.GetCustomAttribute<ActivityAttribute>(false)?.Name
                ?? type.GetCustomAttribute<ServiceAttribute>(false)?.Name
                ?? type.GetCustomAttribute<ApplicationAttribute>(false)?.Name
                ?? type.GetCustomAttribute<Android.Content.BroadcastReceiverAttribute>(false)?.Name;
        }

        static string Key(string fullName)
        {
            int dot = fullName.LastIndexOf('.');
            return dot < 0 ? fullName : fullName.Substring(0, dot).ToLowerInvariant() + fullName.Substring(dot);
        }

        internal static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        static List<Assembly> FindAssemblies()
        {
            var own = typeof(ComponentTypes).Assembly;
            var found = new List<Assembly> { own };
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && References(a, own)));
            while (pending.Count > 0)
            {
                var assembly = pending.Dequeue();
                if (found.Contains(assembly))
                {
                    continue;
                }

                found.Add(assembly);
                foreach (var reference in assembly.GetReferencedAssemblies().Where(r => !IsPlatform(r.Name)))
                {
                    try
                    {
                        var loaded = Assembly.Load(reference);
                        if (References(loaded, own))
                        {
                            pending.Enqueue(loaded);
                        }
                    }
                    catch (Exception)
                    {
                        // A reference that cannot be loaded holds nothing this process runs.
                    }
                }
            }

            return found;
        }

        static bool References(Assembly assembly, Assembly own)
        {
            return assembly.GetReferencedAssemblies().Any(r => r.Name == own.GetName().Name);
        }

        static bool IsPlatform(string name)
        {
            return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                || name == "netstandard" || name == "mscorlib";
        }
    }
}
