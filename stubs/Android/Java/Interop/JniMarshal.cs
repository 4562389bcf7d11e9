// Stand-in for the JNI marshalling delegates that Xamarin.Android's build generates for binding
// code: P = pointer (the JNI environment or an object reference), L = object reference, I = int,
// Z = boolean, V = void; the letter after '_' is the return.
using System;

public delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr klass);
public delegate IntPtr _JniMarshal_PP_L(IntPtr jnienv, IntPtr klass);
public delegate int _JniMarshal_PP_I(IntPtr jnienv, IntPtr klass);
public delegate void _JniMarshal_PPL_V(IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate IntPtr _JniMarshal_PPL_L(IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate void _JniMarshal_PPI_V(IntPtr jnienv, IntPtr klass, int p0);
public delegate void _JniMarshal_PPZ_V(IntPtr jnienv, IntPtr klass, bool p0);
public delegate void _JniMarshal_PPLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
public delegate void _JniMarshal_PPLI_V(IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
public delegate bool _JniMarshal_PPILLI_Z(IntPtr jnienv, IntPtr klass, int p0, IntPtr p1, IntPtr p2, int p3);
