// Stand-in for Java.Interop's peer members, references and argument values that generated binding
// code calls. There is no Java VM here: creating an instance gives a zero reference, invoking a
// method does nothing and gives the default value.
using System;

namespace Java.Interop
{
    public partial interface IJavaPeerable
    {
    }

    public partial struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid
        {
            get { return Handle != IntPtr.Zero; }
        }
    }

    public partial struct JniArgumentValue
    {
        readonly long _value;

        public JniArgumentValue(IntPtr value)
        {
            _value = value.ToInt64();
        }

        public JniArgumentValue(int value)
        {
            _value = value;
        }

        public JniArgumentValue(long value)
        {
            _value = value;
        }

        public JniArgumentValue(bool value)
        {
            _value = value ? 1 : 0;
        }

        public JniArgumentValue(float value)
        {
            _value = BitConverter.SingleToInt32Bits(value);
        }

        public JniArgumentValue(double value)
        {
            _value = BitConverter.DoubleToInt64Bits(value);
        }
    }

    public partial class JniType
    {
        internal JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// This is always the zero reference here, unlike Java.Interop, where it refers to the
        /// loaded Java class.
        /// </summary>
        public JniObjectReference PeerReference
        {
            get { return default(JniObjectReference); }
        }
    }

    /// <summary>
    /// The members of one bound Java type, by JNI name.
    /// </summary>
    public partial class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods();
            StaticMethods = new JniStaticMethods();
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }
    }

    public unsafe partial class JniInstanceMethods
    {
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            return default(JniObjectReference);
        }

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return default(JniObjectReference);
        }

        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return default(JniObjectReference);
        }

        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return false;
        }

        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return 0;
        }

        public double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return 0;
        }

        public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            return 0;
        }
    }

    public unsafe partial class JniStaticMethods
    {
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
        {
            return default(JniObjectReference);
        }

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
        {
        }
    }
}
