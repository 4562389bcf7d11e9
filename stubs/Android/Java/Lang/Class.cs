// Stand-in for Xamarin.Android's Java.Lang.Class and Java.Lang.Reflect.Method (Java reflection): an
// object's class, and its public methods found by their Java name (getRealSize is the binding's
// GetRealSize) and called on an object.
using System;
using System.Linq;

namespace Java.Lang
{
    public partial class Object
    {
        public Class Class => new Class(GetType());
    }

    public sealed partial class Class : Object
    {
        internal Class(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public static Class FromType(Type type) => new Class(type);

        /// <summary>The public method of that Java name taking parameters of those classes.</summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var dotnetName = char.ToUpperInvariant(name[0]) + name.Substring(1);
            var types = parameterTypes.Select(c => c.Type).ToArray();
            var method = Type.GetMethod(dotnetName, types) ?? throw new NoSuchMethodException(name);
            return new Reflect.Method(method);
        }
    }

    public partial class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string detailMessage) : base(detailMessage)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed partial class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo _method;

        internal Method(System.Reflection.MethodInfo method)
        {
            _method = method;
        }

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            switch (_method.Invoke(receiver, args.Cast<object>().ToArray()))
            {
                case int value:
                    return value;
                case bool value:
                    return value;
                case string value:
                    return value;
                case var value:
                    return (Java.Lang.Object)value;
            }
        }
    }
}
