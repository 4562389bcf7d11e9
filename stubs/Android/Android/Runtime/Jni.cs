// Stand-in for Xamarin.Android's Android.Runtime JNI layer (JNIEnv, JValue, JniHandleOwnership,
// JNINativeWrapper, TypeManager, XAPeerMembers, Register/Preserve attributes) that generated binding
// code calls. There is no Java VM here: no call reaches Java, handles are zero, results are the
// default values, and nothing throws.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    /// <summary>
    /// A managed object that stands for a Java object.
    /// </summary>
    public partial interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }

        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed partial class PreserveAttribute : Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }

    public partial struct JValue
    {
        readonly long _value;

        public JValue(IntPtr value)
        {
            _value = value.ToInt64();
        }

        public JValue(int value)
        {
            _value = value;
        }

        public JValue(long value)
        {
            _value = value;
        }

        public JValue(bool value)
        {
            _value = value ? 1 : 0;
        }

        public JValue(float value)
        {
            _value = BitConverter.SingleToInt32Bits(value);
        }

        public JValue(double value)
        {
            _value = BitConverter.DoubleToInt64Bits(value);
        }

        public JValue(IJavaObject value)
        {
            _value = value == null ? 0 : value.Handle.ToInt64();
        }
    }

    /// <summary>
    /// The JNI environment. Without a VM every lookup gives a zero handle and every call the default.
    /// </summary>
    public static unsafe partial class JNIEnv
    {
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return IntPtr.Zero;
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            return IntPtr.Zero;
        }

        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            return jobject;
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
        }

        public static void DeleteLocalRef(IntPtr jobject)
        {
        }

        /// <summary>
        /// A null reference is an instance of every class, as in JNI.
        /// </summary>
        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass)
        {
            return jobject == IntPtr.Zero;
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            return "java.lang.Object";
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
        {
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod)
        {
            return IntPtr.Zero;
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return IntPtr.Zero;
        }

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod)
        {
            return 0;
        }

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return 0;
        }

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return false;
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            return null;
        }

        public static IntPtr NewString(string text)
        {
            return IntPtr.Zero;
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        public static IntPtr NewArray<T>(T[] array)
        {
            return IntPtr.Zero;
        }

        public static Array GetArray(IntPtr arrayPtr, JniHandleOwnership transfer, Type elementType)
        {
            return null;
        }

        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
        }

        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
        }
    }

    public static partial class JNINativeWrapper
    {
        /// <summary>
        /// Wraps a callback for registration with Java; here the callback itself serves.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    /// <summary>
    /// The table of Java names to managed types that bindings register.
    /// </summary>
    public static partial class TypeManager
    {
        static readonly List<KeyValuePair<string, Converter<string, Type>>> Packages = new List<KeyValuePair<string, Converter<string, Type>>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (Packages)
            {
                for (int i = 0; i < packages.Length; i++)
                {
                    Packages.Add(new KeyValuePair<string, Converter<string, Type>>(packages[i], lookups[i]));
                }
            }
        }

        /// <summary>
        /// Finds "java/Name:Managed.Name" in the mappings and gives the managed name.
        /// </summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            var prefix = javaType + ":";
            foreach (var mapping in mappings)
            {
                if (mapping.StartsWith(prefix, StringComparison.Ordinal))
                {
                    return mapping.Substring(prefix.Length).Replace('/', '+');
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The peer members of a bound Java type.
    /// </summary>
    public partial class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }

        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public static partial class Extensions
    {
        /// <summary>
        /// Casts a Java object to another of its Java types; the managed object is the Java object here.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
            {
                return null;
            }

            return instance as TResult ?? throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", instance.GetType(), typeof(TResult)));
        }
    }
}
