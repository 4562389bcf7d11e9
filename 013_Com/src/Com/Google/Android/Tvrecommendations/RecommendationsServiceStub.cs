/*
 * Exposes a Java Binder service interface to C# in two directions. The abstract
 * RecommendationsServiceStub derives from Android's Binder so a managed subclass can implement the
 * service; Java reaches each abstract member through a static n_ callback. Each callback is found
 * by name through the third argument of its Register attribute, which points at a getter that
 * builds and caches a delegate. AsBinder, OnTransact and AsInterface go the other way and call
 * Java methods through the shared _members table, which is keyed by method name and JNI signature.
 * The nested Proxy uses the same table pattern for its own Java class: it turns strings, arrays
 * and client objects into JNI values, then frees the local references it created.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']"
	[global::Android.Runtime.Register("com/google/android/tvrecommendations/IRecommendationsService$Stub", DoNotGenerateAcw = true)]
	public abstract class RecommendationsServiceStub : global::Android.OS.Binder, global::Com.Google.Android.Tvrecommendations.IRecommendationsService
	{

		/// <summary>
		/// Holds the delegate for the asBinder callback. It stays null until the runtime first asks
		/// GetAsBinderHandler for it, and that same delegate is returned on every later request.
		/// </summary>
		static Delegate cb_asBinder;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on AsBinder names this getter. The runtime calls it by name when
		/// it registers native methods for a managed subclass that overrides AsBinder.
		/// JNINativeWrapper.CreateDelegate wraps n_AsBinder in a delegate that can be handed to
		/// JNI.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			// Lazy creation means a subclass that never overrides AsBinder never builds this
			// delegate.
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Runs when Java calls asBinder on an object whose managed peer is this stub. native__this
		/// is resolved to the existing managed instance with DoNotTransfer, because the JNI caller
		/// still owns that reference.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a fresh local reference to the returned binder, so the
			// managed wrapper keeps its own reference.
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds the Java method asBinder to this member. Its signature, ()Landroid/os/IBinder;,
		/// means no arguments and an android.os.IBinder result; the third argument points at
		/// GetAsBinderHandler so a subclass override can be reached from Java.
		/// </summary>
		[Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
		public virtual unsafe global::Android.OS.IBinder AsBinder ()
		{
			// The id is the Java method name, a dot, then the JNI signature. _members looks up the
			// JNI method ID by this exact string and caches it, so the string must match the Java
			// declaration character for character.
			const string __id = "asBinder.()Landroid/os/IBinder;";
			try {
				// The call goes out through Java. When this object's runtime type is a managed
				// subclass, the call is made non-virtually on this class's Java method, so a
				// subclass override that calls base.AsBinder does not loop back into itself. A
				// null argument pointer means the method takes no arguments.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the wrapper take over the returned local reference, so
				// this method needs no DeleteLocalRef.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// The connector string is empty, so Java has no callback into this static method. It is
		/// only ever called from C# into Java.
		/// </summary>
		[Register ("asInterface", "(Landroid/os/IBinder;)Lcom/google/android/tvrecommendations/IRecommendationsService;", "")]
		public static unsafe global::Com.Google.Android.Tvrecommendations.IRecommendationsService AsInterface (global::Android.OS.IBinder p0)
		{
			// This is one argument of type android.os.IBinder returning the service interface. As
			// with every id here, the part before the dot is the Java name and the rest is the JNI
			// signature.
			const string __id = "asInterface.(Landroid/os/IBinder;)Lcom/google/android/tvrecommendations/IRecommendationsService;";
			try {
				// Reserves one argument slot on the stack and fills it with the binder's JNI
				// handle. A null binder is passed as IntPtr.Zero, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// StaticMethods invokes the method on the Java class itself, so no instance is
				// needed. The result comes back as a local reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned reference as IRecommendationsService and takes over its local
				// reference. Which concrete wrapper comes back depends on the object Java returns.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the onTransact callback, filled on first request and then reused.
		/// </summary>
		static Delegate cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on OnTransact. The runtime calls it only when a managed
		/// subclass overrides OnTransact and needs Java's calls routed back to the override.
		/// </summary>
		static Delegate GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I == null)
				cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLI_Z) n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I);
			return cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Receives onTransact from Java. Both Parcel handles are wrapped with DoNotTransfer
		/// because the Java caller keeps owning them, the two ints pass through unchanged, and the
		/// boolean result goes straight back to Java.
		/// </summary>
		static bool n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2, int p3)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel p1 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel p2 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p2, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the most derived OnTransact, so a subclass override sees the parcels
			// first.
			bool __ret = __this.OnTransact (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature (ILandroid/os/Parcel;Landroid/os/Parcel;I)Z reads as int, Parcel, Parcel,
		/// int and returns boolean. This matches the code, data, reply and flags order of
		/// Binder.onTransact, here mapped to p0 through p3.
		/// </summary>
		[Register ("onTransact", "(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z", "GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe bool OnTransact (int p0, global::Android.OS.Parcel p1, global::Android.OS.Parcel p2, int p3)
		{
			const string __id = "onTransact.(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z";
			try {
				// Four slots filled in Java parameter order. The ints go in as values, and each
				// Parcel goes in as its Handle, or IntPtr.Zero when null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				// A boolean result is a plain value, so unlike the object-returning calls there is
				// no reference to wrap or release.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for dismissRecommendation. Java reaches the abstract
		/// DismissRecommendation only through this callback.
		/// </summary>
		static Delegate cb_dismissRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for n_DismissRecommendation_Ljava_lang_String_ on first use. The
		/// Register attribute on DismissRecommendation points here by name.
		/// </summary>
		static Delegate GetDismissRecommendation_Ljava_lang_String_Handler ()
		{
			if (cb_dismissRecommendation_Ljava_lang_String_ == null)
				cb_dismissRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DismissRecommendation_Ljava_lang_String_);
			return cb_dismissRecommendation_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for dismissRecommendation with one Java string argument. native__this is
		/// resolved to the subclass instance that implements the stub.
		/// </summary>
		static void n_DismissRecommendation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a managed string without taking the reference,
			// because the JNI caller still owns native_p0.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The member is abstract, so every concrete stub subclass supplies the code that runs
			// here.
			__this.DismissRecommendation (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='dismissRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("dismissRecommendation", "(Ljava/lang/String;)V", "GetDismissRecommendation_Ljava_lang_String_Handler")]
		public abstract void DismissRecommendation (string p0);

		/// <summary>
		/// Delegate cache for getBlacklistedPackages, created once and reused for every later
		/// registration request.
		/// </summary>
		static Delegate cb_getBlacklistedPackages;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on GetBlacklistedPackages. The delegate type fits a
		/// callback that takes only the environment and instance pointers and returns one
		/// reference.
		/// </summary>
		static Delegate GetGetBlacklistedPackagesHandler ()
		{
			if (cb_getBlacklistedPackages == null)
				cb_getBlacklistedPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBlacklistedPackages);
			return cb_getBlacklistedPackages;
		}

		/// <summary>
		/// Callback for getBlacklistedPackages. It has no arguments beyond the instance, and
		/// returns a Java String[].
		/// </summary>
		static IntPtr n_GetBlacklistedPackages (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray builds a fresh Java String[] from the managed array the override returns.
			// That new reference is what Java receives as the result.
			return JNIEnv.NewArray (__this.GetBlacklistedPackages ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='getBlacklistedPackages' and count(parameter)=0]"
		[Register ("getBlacklistedPackages", "()[Ljava/lang/String;", "GetGetBlacklistedPackagesHandler")]
		public abstract string[] GetBlacklistedPackages ();

		/// <summary>
		/// Delegate cache for getImageForRecommendation, filled on first request.
		/// </summary>
		static Delegate cb_getImageForRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate around n_GetImageForRecommendation_Ljava_lang_String_. It is found
		/// through the Register attribute on the abstract GetImageForRecommendation.
		/// </summary>
		static Delegate GetGetImageForRecommendation_Ljava_lang_String_Handler ()
		{
			if (cb_getImageForRecommendation_Ljava_lang_String_ == null)
				cb_getImageForRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetImageForRecommendation_Ljava_lang_String_);
			return cb_getImageForRecommendation_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for getImageForRecommendation. It takes one Java string and returns an
		/// android.graphics.Bitmap reference.
		/// </summary>
		static IntPtr n_GetImageForRecommendation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The string argument is copied into managed form; the caller keeps native_p0.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Bitmap wrapper's handle is returned to Java as a new local reference, leaving
			// the wrapper's own reference as it was.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageForRecommendation (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='getImageForRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getImageForRecommendation", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGetImageForRecommendation_Ljava_lang_String_Handler")]
		public abstract global::Android.Graphics.Bitmap GetImageForRecommendation (string p0);

		/// <summary>
		/// Delegate cache for getRecommendationsPackages.
		/// </summary>
		static Delegate cb_getRecommendationsPackages;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name through the Register attribute on GetRecommendationsPackages, and
		/// created only once.
		/// </summary>
		static Delegate GetGetRecommendationsPackagesHandler ()
		{
			if (cb_getRecommendationsPackages == null)
				cb_getRecommendationsPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRecommendationsPackages);
			return cb_getRecommendationsPackages;
		}

		/// <summary>
		/// Callback for getRecommendationsPackages. It uses the same no-argument,
		/// String[]-returning shape as n_GetBlacklistedPackages.
		/// </summary>
		static IntPtr n_GetRecommendationsPackages (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the managed string[] into a new Java String[] and hands that reference back
			// as the result.
			return JNIEnv.NewArray (__this.GetRecommendationsPackages ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='getRecommendationsPackages' and count(parameter)=0]"
		[Register ("getRecommendationsPackages", "()[Ljava/lang/String;", "GetGetRecommendationsPackagesHandler")]
		public abstract string[] GetRecommendationsPackages ();

		/// <summary>
		/// Delegate cache for onActionOpenLaunchPoint, a two-string callback.
		/// </summary>
		static Delegate cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on OnActionOpenLaunchPoint. The delegate type fits two
		/// reference arguments after the environment and instance pointers, with no result.
		/// </summary>
		static Delegate GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for onActionOpenLaunchPoint. Both Java strings are read in order into p0 and p1
		/// before the abstract member runs.
		/// </summary>
		static void n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The first string is copied with DoNotTransfer, so its reference stays with the JNI
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The second string is handled the same way. Neither reference is released here.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// The call returns nothing, so nothing has to be turned back into a Java value
			// afterwards.
			__this.OnActionOpenLaunchPoint (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='onActionOpenLaunchPoint' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionOpenLaunchPoint", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler")]
		public abstract void OnActionOpenLaunchPoint (string p0, string p1);

		/// <summary>
		/// Delegate cache for onActionOpenRecommendation, filled on first request.
		/// </summary>
		static Delegate cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on OnActionOpenRecommendation, and shares the
		/// two-string, void delegate shape of the launch-point callback.
		/// </summary>
		static Delegate GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for onActionOpenRecommendation. The Java signature
		/// (Ljava/lang/String;Ljava/lang/String;)V means two strings and no result.
		/// </summary>
		static void n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The two Java strings become managed copies in the order Java passed them.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// Runs the subclass implementation with the copied strings.
			__this.OnActionOpenRecommendation (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='onActionOpenRecommendation' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionOpenRecommendation", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler")]
		public abstract void OnActionOpenRecommendation (string p0, string p1);

		/// <summary>
		/// Delegate cache for onActionRecommendationImpression.
		/// </summary>
		static Delegate cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on OnActionRecommendationImpression, and built once on
		/// first request.
		/// </summary>
		static Delegate GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for onActionRecommendationImpression, with the same two-string, void shape as
		/// the other onAction callbacks.
		/// </summary>
		static void n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// Passes both copied strings to the abstract member; nothing comes back.
			__this.OnActionRecommendationImpression (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='onActionRecommendationImpression' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionRecommendationImpression", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler")]
		public abstract void OnActionRecommendationImpression (string p0, string p1);

		/// <summary>
		/// Delegate cache for registerPartnerRowClient, which takes a client object and an int.
		/// </summary>
		static Delegate cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on RegisterPartnerRowClient. Its delegate type fits one
		/// reference argument followed by one int.
		/// </summary>
		static Delegate GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
		{
			if (cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
				cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
			return cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		}

		static void n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The client handle is wrapped as IRecommendationsClient with DoNotTransfer, so the
			// wrapper does not take over the caller's reference.
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The int p1 arrives as a plain value and is passed on untouched.
			__this.RegisterPartnerRowClient (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='registerPartnerRowClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
		[Register ("registerPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler")]
		public abstract void RegisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1);

		/// <summary>
		/// Delegate cache for registerRecommendationsClient.
		/// </summary>
		static Delegate cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on RegisterRecommendationsClient, and has the same
		/// client-plus-int shape as the partner-row callback.
		/// </summary>
		static Delegate GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
		{
			if (cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
				cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
			return cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		}

		/// <summary>
		/// Callback for registerRecommendationsClient. It wraps the client reference, then passes
		/// it and the int to the abstract member.
		/// </summary>
		static void n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wrapping with DoNotTransfer leaves ownership of native_p0 with the Java side.
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterRecommendationsClient (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='registerRecommendationsClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
		[Register ("registerRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler")]
		public abstract void RegisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1);

		/// <summary>
		/// Delegate cache for setBlacklistedPackages, the only stub callback here that takes an
		/// array.
		/// </summary>
		static Delegate cb_setBlacklistedPackages_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on SetBlacklistedPackages. The whole array arrives as
		/// one reference, so the delegate fits a single reference argument.
		/// </summary>
		static Delegate GetSetBlacklistedPackages_arrayLjava_lang_String_Handler ()
		{
			if (cb_setBlacklistedPackages_arrayLjava_lang_String_ == null)
				cb_setBlacklistedPackages_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBlacklistedPackages_arrayLjava_lang_String_);
			return cb_setBlacklistedPackages_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Callback for setBlacklistedPackages, whose Java parameter is a String[].
		/// </summary>
		static void n_SetBlacklistedPackages_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java array element by element into a new managed string[]. The
			// Java array reference stays with the caller.
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.SetBlacklistedPackages (p0);
			// After the override returns, any elements it changed are copied back into the
			// caller's Java array. For example, if the override replaces p0[0], Java sees the new
			// value. When the array came in as null there is nothing to write into, so the
			// copy-back is skipped.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='setBlacklistedPackages' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("setBlacklistedPackages", "([Ljava/lang/String;)V", "GetSetBlacklistedPackages_arrayLjava_lang_String_Handler")]
		public abstract void SetBlacklistedPackages (string[] p0);

		/// <summary>
		/// Delegate cache for unregisterPartnerRowClient.
		/// </summary>
		static Delegate cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
		/// <summary>
		/// Found through the Register attribute on UnregisterPartnerRowClient. It has a single
		/// reference argument and no result.
		/// </summary>
		static Delegate GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
		{
			if (cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
				cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
			return cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		}

		/// <summary>
		/// Callback for unregisterPartnerRowClient, taking the client object alone.
		/// </summary>
		static void n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The client reference is wrapped without taking it over. Whether this wrapper is the
			// same managed instance that was registered depends on how the runtime maps that Java
			// object.
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterPartnerRowClient (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='unregisterPartnerRowClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
		[Register ("unregisterPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler")]
		public abstract void UnregisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0);

		/// <summary>
		/// Delegate cache for unregisterRecommendationsClient.
		/// </summary>
		static Delegate cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on UnregisterRecommendationsClient, and built on first
		/// request.
		/// </summary>
		static Delegate GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
		{
			if (cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
				cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
			return cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		}

		/// <summary>
		/// Callback for unregisterRecommendationsClient. It wraps the single client reference and
		/// calls the abstract member.
		/// </summary>
		static void n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterRecommendationsClient (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='unregisterRecommendationsClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
		[Register ("unregisterRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler")]
		public abstract void UnregisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0);

		/// <summary>
		/// Delegate cache for getApiVersion, which backs the ApiVersion property.
		/// </summary>
		static Delegate cb_getApiVersion;
#pragma warning disable 0169
		/// <summary>
		/// Referenced from the Register attribute on the ApiVersion getter rather than on a method.
		/// </summary>
		static Delegate GetGetApiVersionHandler ()
		{
			if (cb_getApiVersion == null)
				cb_getApiVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetApiVersion);
			return cb_getApiVersion;
		}

		/// <summary>
		/// Callback for getApiVersion. It returns an int with no reference handling.
		/// </summary>
		static int n_GetApiVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the abstract property's value straight to Java as a plain int.
			return __this.ApiVersion;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/method[@name='getApiVersion' and count(parameter)=0]"
		public abstract int ApiVersion {
			[Register ("getApiVersion", "()I", "GetGetApiVersionHandler")]
			get;
		}

		/// <summary>
		/// Shared JNI member table for the Java class IRecommendationsService$Stub. It resolves the
		/// class and caches method IDs by the __id strings above, and every call from this class
		/// into Java goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsService$Stub", typeof (global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub));
		/// <summary>
		/// Hides the inherited class_ref with this class's own JNI class handle, read from the
		/// member table's peer type.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the Java.Lang.Object machinery at this class's member table instead of the Binder
		/// one.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the runtime which Java class and managed type
		/// mark the boundary. The runtime uses that boundary to choose between virtual and
		/// non-virtual dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type recorded in _members, here RecommendationsServiceStub itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the
		/// reference in javaReference. It is used when the runtime builds a managed peer for an
		/// object created on the Java side.
		/// </summary>
		protected RecommendationsServiceStub (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/constructor[@name='IRecommendationsService.Stub' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RecommendationsServiceStub () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when this managed object is being built as the peer of an
			// existing Java instance. In that case, making another Java object would give one
			// managed object two Java objects.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() is passed instead of this class, so a subclass with its own Java type
				// gets a Java object of that type. This step may only allocate the object and
				// leave the Java constructor to FinishCreateInstance.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// SetHandle must come before FinishCreateInstance: it binds this managed object to
				// the new Java object. If the Java constructor then calls back into overridden
				// methods, those callbacks find this peer. TransferLocalRef lets the wrapper take
				// over the local reference.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction by running the Java no-argument constructor, signature
				// ()V, on the object now bound to this peer.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']"
		[global::Android.Runtime.Register ("com/google/android/tvrecommendations/IRecommendationsService$Stub$Proxy", DoNotGenerateAcw=true)]
		public class Proxy : global::Java.Lang.Object, global::Com.Google.Android.Tvrecommendations.IRecommendationsService
		{
			/// <summary>
			/// Proxy keeps its own callback caches, separate from the stub's fields of the same
			/// name, because they serve Proxy's own Java methods and its own Register attributes.
			/// </summary>
			static Delegate cb_getApiVersion;
#pragma warning disable 0169
			/// <summary>
			/// Builds the getApiVersion delegate for Proxy on first request. The runtime needs it
			/// only for managed subclasses of Proxy that override ApiVersion.
			/// </summary>
			static Delegate GetGetApiVersionHandler ()
			{
				if (cb_getApiVersion == null)
					cb_getApiVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetApiVersion);
				return cb_getApiVersion;
			}

			/// <summary>
			/// Resolves native__this as a Proxy rather than the stub type, since this callback
			/// belongs to Proxy's Java class.
			/// </summary>
			static int n_GetApiVersion (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.ApiVersion;
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='getApiVersion' and count(parameter)=0]"
			public virtual unsafe int ApiVersion {
				// Same Java method and signature as the stub's property. Here, though, the getter
				// has a body that calls into Java.
				[Register ("getApiVersion", "()I", "GetGetApiVersionHandler")]
				get {
					const string __id = "getApiVersion.()I";
					try {
						// Reads the int from the Java proxy. For a managed subclass of Proxy the
						// call is made non-virtually, so a subclass override that calls base does
						// not recurse into itself.
						var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
						return __rm;
					} finally {
					}
				}
			}

			/// <summary>
			/// Delegate cache for getInterfaceDescriptor, which only Proxy declares in this file.
			/// </summary>
			static Delegate cb_getInterfaceDescriptor;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on InterfaceDescriptor's getter.
			/// </summary>
			static Delegate GetGetInterfaceDescriptorHandler ()
			{
				if (cb_getInterfaceDescriptor == null)
					cb_getInterfaceDescriptor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInterfaceDescriptor);
				return cb_getInterfaceDescriptor;
			}

			/// <summary>
			/// Callback for getInterfaceDescriptor. It reads the managed property and hands Java a
			/// string.
			/// </summary>
			static IntPtr n_GetInterfaceDescriptor (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// NewString creates a Java string holding the managed value, and that new local
				// reference becomes the return value.
				return JNIEnv.NewString (__this.InterfaceDescriptor);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='getInterfaceDescriptor' and count(parameter)=0]"
			public virtual unsafe string InterfaceDescriptor {
				[Register ("getInterfaceDescriptor", "()Ljava/lang/String;", "GetGetInterfaceDescriptorHandler")]
				get {
					// The id pairs the name getInterfaceDescriptor with ()Ljava/lang/String;,
					// meaning no arguments and a string result.
					const string __id = "getInterfaceDescriptor.()Ljava/lang/String;";
					try {
						var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
						// GetString with TransferLocalRef converts the returned Java string and
						// releases its local reference in the same step.
						return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's asBinder callback.
			/// </summary>
			static Delegate cb_asBinder;
#pragma warning disable 0169
			/// <summary>
			/// Built on first request for managed subclasses of Proxy that override AsBinder.
			/// </summary>
			static Delegate GetAsBinderHandler ()
			{
				if (cb_asBinder == null)
					cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
				return cb_asBinder;
			}

			/// <summary>
			/// Resolves the Proxy peer and returns its AsBinder result to Java as a new local
			/// reference.
			/// </summary>
			static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='asBinder' and count(parameter)=0]"
			[Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
			public virtual unsafe global::Android.OS.IBinder AsBinder ()
			{
				const string __id = "asBinder.()Landroid/os/IBinder;";
				try {
					// Calls asBinder on the wrapped Java proxy. The resulting local reference is
					// taken over by the wrapper on the next line.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's dismissRecommendation callback.
			/// </summary>
			static Delegate cb_dismissRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Looked up through the Register attribute on Proxy.DismissRecommendation.
			/// </summary>
			static Delegate GetDismissRecommendation_Ljava_lang_String_Handler ()
			{
				if (cb_dismissRecommendation_Ljava_lang_String_ == null)
					cb_dismissRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DismissRecommendation_Ljava_lang_String_);
				return cb_dismissRecommendation_Ljava_lang_String_;
			}

			/// <summary>
			/// Callback that lets Java reach a managed override of DismissRecommendation on a Proxy
			/// subclass.
			/// </summary>
			static void n_DismissRecommendation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.DismissRecommendation (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='dismissRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("dismissRecommendation", "(Ljava/lang/String;)V", "GetDismissRecommendation_Ljava_lang_String_Handler")]
			public virtual unsafe void DismissRecommendation (string p0)
			{
				const string __id = "dismissRecommendation.(Ljava/lang/String;)V";
				// The Java string is created before the try, so the finally block can always
				// delete it. It is a local reference owned by this method.
				var native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// Void call with the single string argument; no result needs converting.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deletes the local reference at once instead of waiting for the native frame
					// to end. This keeps local references from piling up when the method is called
					// many times in a row.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's getBlacklistedPackages callback.
			/// </summary>
			static Delegate cb_getBlacklistedPackages;
#pragma warning disable 0169
			/// <summary>
			/// Built once when the runtime registers an override of GetBlacklistedPackages on a
			/// Proxy subclass.
			/// </summary>
			static Delegate GetGetBlacklistedPackagesHandler ()
			{
				if (cb_getBlacklistedPackages == null)
					cb_getBlacklistedPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBlacklistedPackages);
				return cb_getBlacklistedPackages;
			}

			/// <summary>
			/// Callback that copies a managed override's string[] into a new Java array.
			/// </summary>
			static IntPtr n_GetBlacklistedPackages (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewArray (__this.GetBlacklistedPackages ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='getBlacklistedPackages' and count(parameter)=0]"
			[Register ("getBlacklistedPackages", "()[Ljava/lang/String;", "GetGetBlacklistedPackagesHandler")]
			public virtual unsafe string[] GetBlacklistedPackages ()
			{
				const string __id = "getBlacklistedPackages.()[Ljava/lang/String;";
				try {
					// No arguments, so the argument pointer is null; the String[] comes back as a
					// local reference.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Copies the returned Java String[] into a managed string[] and releases its
					// local reference through TransferLocalRef.
					return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
				} finally {
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's getImageForRecommendation callback.
			/// </summary>
			static Delegate cb_getImageForRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Proxy.GetImageForRecommendation.
			/// </summary>
			static Delegate GetGetImageForRecommendation_Ljava_lang_String_Handler ()
			{
				if (cb_getImageForRecommendation_Ljava_lang_String_ == null)
					cb_getImageForRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetImageForRecommendation_Ljava_lang_String_);
				return cb_getImageForRecommendation_Ljava_lang_String_;
			}

			/// <summary>
			/// Callback that copies the string argument in and returns the override's Bitmap as a
			/// new local reference.
			/// </summary>
			static IntPtr n_GetImageForRecommendation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageForRecommendation (p0));
				return __ret;
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='getImageForRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("getImageForRecommendation", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGetImageForRecommendation_Ljava_lang_String_Handler")]
			public virtual unsafe global::Android.Graphics.Bitmap GetImageForRecommendation (string p0)
			{
				const string __id = "getImageForRecommendation.(Ljava/lang/String;)Landroid/graphics/Bitmap;";
				// Creates the Java string argument up front so the finally block can delete it
				// whatever the call does.
				var native_p0 = JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// Wraps the returned Bitmap and takes over its local reference. The string
					// argument is freed separately in the finally block.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's getRecommendationsPackages callback.
			/// </summary>
			static Delegate cb_getRecommendationsPackages;
#pragma warning disable 0169
			/// <summary>
			/// Built on first request from the Register attribute on
			/// Proxy.GetRecommendationsPackages.
			/// </summary>
			static Delegate GetGetRecommendationsPackagesHandler ()
			{
				if (cb_getRecommendationsPackages == null)
					cb_getRecommendationsPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRecommendationsPackages);
				return cb_getRecommendationsPackages;
			}

			/// <summary>
			/// Callback returning a new Java String[] built from the managed override's result.
			/// </summary>
			static IntPtr n_GetRecommendationsPackages (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewArray (__this.GetRecommendationsPackages ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='getRecommendationsPackages' and count(parameter)=0]"
			[Register ("getRecommendationsPackages", "()[Ljava/lang/String;", "GetGetRecommendationsPackagesHandler")]
			public virtual unsafe string[] GetRecommendationsPackages ()
			{
				const string __id = "getRecommendationsPackages.()[Ljava/lang/String;";
				try {
					// Invoked with no arguments; the String[] result is converted on the next
					// line.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
				} finally {
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's onActionOpenLaunchPoint callback.
			/// </summary>
			static Delegate cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Proxy.OnActionOpenLaunchPoint.
			/// </summary>
			static Delegate GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_);
				return cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Callback copying both Java strings into managed strings before calling the override.
			/// </summary>
			static void n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnActionOpenLaunchPoint (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='onActionOpenLaunchPoint' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onActionOpenLaunchPoint", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler")]
			public virtual unsafe void OnActionOpenLaunchPoint (string p0, string p1)
			{
				const string __id = "onActionOpenLaunchPoint.(Ljava/lang/String;Ljava/lang/String;)V";
				// Each managed string gets its own Java string, created before the try so both can
				// be deleted in the finally block.
				var native_p0 = JNIEnv.NewString (p0);
				var native_p1 = JNIEnv.NewString (p1);
				try {
					// Two slots, filled in Java parameter order: p0 first, then p1.
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Both strings are deleted in the finally block, so they are released even if
					// the Java call throws.
					JNIEnv.DeleteLocalRef (native_p0);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's onActionOpenRecommendation callback.
			/// </summary>
			static Delegate cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Looked up through the Register attribute on Proxy.OnActionOpenRecommendation.
			/// </summary>
			static Delegate GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_);
				return cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Callback for Java to reach a managed override of OnActionOpenRecommendation on a
			/// Proxy subclass.
			/// </summary>
			static void n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnActionOpenRecommendation (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='onActionOpenRecommendation' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onActionOpenRecommendation", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler")]
			public virtual unsafe void OnActionOpenRecommendation (string p0, string p1)
			{
				const string __id = "onActionOpenRecommendation.(Ljava/lang/String;Ljava/lang/String;)V";
				// Builds the two Java string arguments. Their local references belong to this
				// method until the finally block frees them.
				var native_p0 = JNIEnv.NewString (p0);
				var native_p1 = JNIEnv.NewString (p1);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					// The call returns nothing, so only the argument references need cleanup.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's onActionRecommendationImpression callback.
			/// </summary>
			static Delegate cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Proxy.OnActionRecommendationImpression.
			/// </summary>
			static Delegate GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_);
				return cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Callback copying the two strings and passing them to the managed override.
			/// </summary>
			static void n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnActionRecommendationImpression (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='onActionRecommendationImpression' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("onActionRecommendationImpression", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler")]
			public virtual unsafe void OnActionRecommendationImpression (string p0, string p1)
			{
				const string __id = "onActionRecommendationImpression.(Ljava/lang/String;Ljava/lang/String;)V";
				// The same two-string pattern as the other onAction calls: create the strings,
				// call Java, then delete both in the finally block.
				var native_p0 = JNIEnv.NewString (p0);
				var native_p1 = JNIEnv.NewString (p1);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's registerPartnerRowClient callback.
			/// </summary>
			static Delegate cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
			/// <summary>
			/// Built from the Register attribute on Proxy.RegisterPartnerRowClient, with the
			/// client-plus-int delegate shape.
			/// </summary>
			static Delegate GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
			{
				if (cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
					cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
				return cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
			}

			/// <summary>
			/// Callback wrapping the client reference without taking it over, then passing it and
			/// the int to the override.
			/// </summary>
			static void n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RegisterPartnerRowClient (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='registerPartnerRowClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
			[Register ("registerPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler")]
			public virtual unsafe void RegisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1)
			{
				const string __id = "registerPartnerRowClient.(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// Passes the client's existing JNI handle with no new reference created, so
					// nothing needs deleting. A null client becomes IntPtr.Zero.
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					__args [1] = new JniArgumentValue (p1);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// GC.KeepAlive keeps the managed client wrapper reachable until the Java call
					// has returned. Otherwise a collection could free the handle while Java is
					// still using the raw value.
					GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's registerRecommendationsClient callback.
			/// </summary>
			static Delegate cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Proxy.RegisterRecommendationsClient.
			/// </summary>
			static Delegate GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
			{
				if (cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
					cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
				return cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
			}

			/// <summary>
			/// Callback for Java to reach a managed override of RegisterRecommendationsClient.
			/// </summary>
			static void n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RegisterRecommendationsClient (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='registerRecommendationsClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
			[Register ("registerRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler")]
			public virtual unsafe void RegisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1)
			{
				const string __id = "registerRecommendationsClient.(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// The client goes in by its existing handle and the int by value. No local
					// references are created, so the finally block only keeps the client alive.
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					__args [1] = new JniArgumentValue (p1);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's setBlacklistedPackages callback.
			/// </summary>
			static Delegate cb_setBlacklistedPackages_arrayLjava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Built on first request from the Register attribute on Proxy.SetBlacklistedPackages.
			/// </summary>
			static Delegate GetSetBlacklistedPackages_arrayLjava_lang_String_Handler ()
			{
				if (cb_setBlacklistedPackages_arrayLjava_lang_String_ == null)
					cb_setBlacklistedPackages_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBlacklistedPackages_arrayLjava_lang_String_);
				return cb_setBlacklistedPackages_arrayLjava_lang_String_;
			}

			/// <summary>
			/// Callback copying the Java array into managed form, calling the override, and copying
			/// any element changes back.
			/// </summary>
			static void n_SetBlacklistedPackages_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
				__this.SetBlacklistedPackages (p0);
				// Writes changes made by the managed override back into the caller's Java array; a
				// null array skips the copy.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='setBlacklistedPackages' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
			[Register ("setBlacklistedPackages", "([Ljava/lang/String;)V", "GetSetBlacklistedPackages_arrayLjava_lang_String_Handler")]
			public virtual unsafe void SetBlacklistedPackages (string[] p0)
			{
				const string __id = "setBlacklistedPackages.([Ljava/lang/String;)V";
				// NewArray copies the managed strings into a new Java String[], owned by this
				// method as a local reference.
				var native_p0 = JNIEnv.NewArray (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Only a non-null p0 has a Java array to copy back and delete. Any element
					// changes made on the Java side are copied into the managed array before the
					// local reference is dropped, so after the call p0 shows what Java left in it.
					if (p0 != null) {
						JNIEnv.CopyArray (native_p0, p0);
						JNIEnv.DeleteLocalRef (native_p0);
					}
					// Keeps the managed array reachable until the copy-back has finished.
					GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's unregisterPartnerRowClient callback.
			/// </summary>
			static Delegate cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Proxy.UnregisterPartnerRowClient.
			/// </summary>
			static Delegate GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
			{
				if (cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
					cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
				return cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
			}

			/// <summary>
			/// Callback wrapping the client reference and passing it to a managed override.
			/// </summary>
			static void n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.UnregisterPartnerRowClient (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='unregisterPartnerRowClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
			[Register ("unregisterPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler")]
			public virtual unsafe void UnregisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0)
			{
				const string __id = "unregisterPartnerRowClient.(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// One slot holding the client's handle, or IntPtr.Zero for null.
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the client wrapper alive for as long as Java may be using its handle
					// during the call.
					GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Delegate cache for Proxy's unregisterRecommendationsClient callback.
			/// </summary>
			static Delegate cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
			/// <summary>
			/// Built from the Register attribute on Proxy.UnregisterRecommendationsClient.
			/// </summary>
			static Delegate GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
			{
				if (cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
					cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
				return cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
			}

			/// <summary>
			/// Callback for Java to reach a managed override of UnregisterRecommendationsClient on
			/// a Proxy subclass.
			/// </summary>
			static void n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.UnregisterRecommendationsClient (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsService.Stub']/class[@name='IRecommendationsService.Stub.Proxy']/method[@name='unregisterRecommendationsClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
			[Register ("unregisterRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler")]
			public virtual unsafe void UnregisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0)
			{
				const string __id = "unregisterRecommendationsClient.(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Void call with the single client argument. GC.KeepAlive in the finally block
					// keeps the wrapper alive until the call returns.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Proxy's own member table, keyed to the Java class
			/// IRecommendationsService$Stub$Proxy. Method IDs cached here are separate from the
			/// stub's, even for calls with the same name.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsService$Stub$Proxy", typeof (global::Com.Google.Android.Tvrecommendations.RecommendationsServiceStub.Proxy));
			/// <summary>
			/// Hides the stub's class_ref with Proxy's own JNI class handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Makes the Java.Lang.Object machinery use Proxy's member table for its calls.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Marks Proxy's Java class as the dispatch boundary for this type, mirroring the
			/// stub's ThresholdClass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The managed type recorded in Proxy's member table, which is Proxy itself.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Proxy exposes only this handle constructor, so a Proxy is always built around a Java
			/// object that already exists rather than with new from C#.
			/// </summary>
			protected Proxy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
