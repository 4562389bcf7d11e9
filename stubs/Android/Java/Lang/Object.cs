// Stand-in for Xamarin.Android's Java.Lang.Object: the base of every bound Java type. There is no
// Java VM here, so an object's handle stays zero and only its managed side exists.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>
    /// The managed peer of a Java object. Handles are kept as given (zero unless a binding sets one).
    /// </summary>
    public partial class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        IntPtr _handle;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }
        }

        /// <summary>
        /// This stub gives null, where Xamarin.Android's Object gives the peer members of
        /// java/lang/Object.
        /// </summary>
        public virtual JniPeerMembers JniPeerMembers
        {
            get { return null; }
        }

        protected virtual IntPtr ThresholdClass
        {
            get { return IntPtr.Zero; }
        }

        protected virtual Type ThresholdType
        {
            get { return GetType(); }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The managed value that a boxed Java number or string holds; the object itself otherwise.
        /// </summary>
        internal virtual object ManagedValue
        {
            get { return this; }
        }

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            _handle = value;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Wraps a Java reference. Without a VM no reference names an object, so this is null.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return null;
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static implicit operator Object(long value)
        {
            return new Long(value);
        }

        public static implicit operator Object(bool value)
        {
            return new Boolean(value);
        }

        public static implicit operator Object(double value)
        {
            return new Double(value);
        }

        public static implicit operator Object(float value)
        {
            return new Float(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        public static explicit operator int(Object value)
        {
            return ((Integer)value).IntValue();
        }

        public static explicit operator long(Object value)
        {
            return ((Long)value).LongValue();
        }

        public static explicit operator bool(Object value)
        {
            return ((Boolean)value).BooleanValue();
        }
    }

    /// <summary>
    /// Holds a managed value inside a Java object, for the boxed Java numbers and strings.
    /// </summary>
    public abstract partial class ValueObject<T> : Object
    {
        protected ValueObject(T value)
        {
            Value = value;
        }

        internal T Value { get; }

        internal override object ManagedValue
        {
            get { return Value; }
        }

        public override string ToString()
        {
            // Numbers are printed in .NET's invariant form. A Double holding 1 therefore gives
            // "1", where Java's Double.toString gives "1.0".
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is ValueObject<T> other && Equals(other.Value, Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }

    public sealed partial class Integer : ValueObject<int>
    {
        public Integer(int value) : base(value)
        {
        }

        public int IntValue()
        {
            return Value;
        }

        public static Integer ValueOf(int value)
        {
            return new Integer(value);
        }
    }

    public sealed partial class Long : ValueObject<long>
    {
        public Long(long value) : base(value)
        {
        }

        public long LongValue()
        {
            return Value;
        }
    }

    public sealed partial class Boolean : ValueObject<bool>
    {
        public Boolean(bool value) : base(value)
        {
        }

        public bool BooleanValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value ? "true" : "false";
        }
    }

    public sealed partial class Double : ValueObject<double>
    {
        public Double(double value) : base(value)
        {
        }

        public double DoubleValue()
        {
            return Value;
        }
    }

    public sealed partial class Float : ValueObject<float>
    {
        public Float(float value) : base(value)
        {
        }

        public float FloatValue()
        {
            return Value;
        }
    }

    /// <summary>
    /// Readable text (java.lang.CharSequence).
    /// </summary>
    public partial interface ICharSequence : IJavaObject
    {
        int Length();

        char CharAt(int index);
    }

    public sealed partial class String : ValueObject<string>, ICharSequence
    {
        public String(string value) : base(value ?? string.Empty)
        {
        }

        public int Length()
        {
            return Value.Length;
        }

        public char CharAt(int index)
        {
            return Value[index];
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public partial interface IRunnable : IJavaObject
    {
        void Run();
    }

    /// <summary>
    /// A runnable around a managed action.
    /// </summary>
    public partial class Runnable : Object, IRunnable
    {
        readonly Action _handler;

        public Runnable(Action handler)
        {
            _handler = handler;
        }

        public void Run()
        {
            _handler?.Invoke();
        }
    }

    /// <summary>
    /// A Java thread: runs Run (or the given runnable) on a background thread of its own.
    /// </summary>
    public partial class Thread : Object, IRunnable
    {
        readonly IRunnable _target;
        System.Threading.Thread _thread;

        public Thread()
        {
        }

        public Thread(IRunnable runnable)
        {
            _target = runnable;
        }

        public Thread(Action action) : this(new Runnable(action))
        {
        }

        public string Name { get; set; }

        public bool IsAlive
        {
            get { return _thread != null && _thread.IsAlive; }
        }

        public virtual void Run()
        {
            _target?.Run();
        }

        public virtual void Start()
        {
            // Each call starts a new background System thread, which does not keep the process
            // alive. Java instead throws IllegalThreadStateException on a second start, and its
            // threads are not daemons by default.
            _thread = new System.Threading.Thread(Run) { IsBackground = true, Name = Name ?? GetType().Name };
            _thread.Start();
        }

        public virtual void Interrupt()
        {
            _thread?.Interrupt();
        }

        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
        }
    }

    /// <summary>
    /// java.lang.System: the clock and exit.
    /// </summary>
    public static partial class JavaSystem
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        public static long NanoTime()
        {
            return System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
        }

        public static void Exit(int status)
        {
            // The status is not passed on, unlike java.lang.System.exit, which ends the VM with it
            // as the exit status.
            global::Android.App.ActivityThread.Current?.KillProcess();
        }
    }

    /// <summary>
    /// java.lang.Throwable; as in Xamarin.Android it is a .NET exception.
    /// </summary>
    public partial class Throwable : System.Exception, IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception cause) : base(message, cause)
        {
        }

        public Throwable(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
        }

        public virtual string LocalizedMessage
        {
            get { return Message; }
        }

        public void Dispose()
        {
        }
    }

    public partial class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, System.Exception cause) : base(message, cause)
        {
        }

        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }

        public RuntimeException(string message, System.Exception cause) : base(message, cause)
        {
        }
    }

    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public partial class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
