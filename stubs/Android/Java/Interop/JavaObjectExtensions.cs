// Stand-in for Xamarin.Android's Java.Interop.JavaObjectExtensions: the JavaCast that code reaches
// through "using Java.Interop;" (the same cast as Android.Runtime.Extensions.JavaCast).
using Android.Runtime;

namespace Java.Interop
{
    public static partial class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return Extensions.JavaCast<TResult>(instance);
        }
    }
}
