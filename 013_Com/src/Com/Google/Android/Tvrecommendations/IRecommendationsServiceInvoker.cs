/*
 * Wraps a Java object that implements the tvrecommendations service interface so managed code can
 * call it, and also provides the entry points Java uses to call a managed implementation of that
 * interface. Calls from managed code go through the public instance members. Each one looks up its
 * JNI method ID once against class_ref, packs its arguments into a stack-allocated JValue array,
 * calls through JNIEnv, converts any result to a managed value and deletes the local references it
 * created. Calls from Java arrive in the static n_ methods, reached through delegates that the
 * Get…Handler methods create lazily and cache. Those methods resolve the managed peer and forward
 * to the matching interface member. The constructor checks the handle and stores a global
 * reference to the object's runtime class, which all method ID lookups depend on and Dispose
 * releases.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {
	/// <summary>
	/// Binds this type to the Java interface name. DoNotGenerateAcw means no Java callable wrapper
	/// is emitted for it, so the class only wraps Java instances that already exist.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/google/android/tvrecommendations/IRecommendationsService", DoNotGenerateAcw=true)]
	internal class IRecommendationsServiceInvoker : global::Java.Lang.Object, global::Com.Google.Android.Tvrecommendations.IRecommendationsService {
		/// <summary>
		/// Peer member table keyed by the Java interface name and this managed type;
		/// java_class_ref, JniPeerMembers and ThresholdType all read from it, so it must be set
		/// before any of them runs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsService", typeof (IRecommendationsServiceInvoker));
	
		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped object, not the interface.
		/// It is set once in the constructor, every GetMethodID call below resolves against it, and
		/// Dispose deletes it and sets it back to zero.
		/// </summary>
		global::System.IntPtr class_ref;
		/// <summary>
		/// Static, so every instance shares one delegate; it stays null until
		/// GetGetApiVersionHandler first runs.
		/// </summary>
		static global::System.Delegate cb_getApiVersion;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetApiVersion with JNINativeWrapper.CreateDelegate and keeps the result.
		/// The cast picks the delegate type whose shape matches n_GetApiVersion: two IntPtr
		/// parameters and an int result.
		/// </summary>
		static global::System.Delegate GetGetApiVersionHandler ()
		{
			if (cb_getApiVersion == null)
				cb_getApiVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetApiVersion);
			return cb_getApiVersion;
		}
	
		/// <summary>
		/// Runs when Java calls getApiVersion on a managed implementation. GetObject with
		/// DoNotTransfer finds the managed peer for native__this without taking over the JNI
		/// reference, and the property value goes straight back to Java as an int.
		/// </summary>
		static int n_GetApiVersion (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ApiVersion;
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached method ID for this instance; IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		global::System.IntPtr id_getApiVersion;
		/// <summary>
		/// On first read, resolves getApiVersion with the signature "()I" (no arguments, int
		/// result). Each read then calls the Java method on Handle and returns its int unchanged.
		/// </summary>
		public int ApiVersion {
			get {
				if (id_getApiVersion == IntPtr.Zero)
					id_getApiVersion = JNIEnv.GetMethodID (class_ref, "getApiVersion", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getApiVersion);
			}
		}
	
		/// <summary>
		/// Shared callback delegate for dismissRecommendation, filled on the first request for the
		/// handler.
		/// </summary>
		static global::System.Delegate cb_dismissRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate over n_DismissRecommendation once and returns the cached one after
		/// that.
		/// </summary>
		static global::System.Delegate GetDismissRecommendation_Ljava_lang_String_Handler ()
		{
			if (cb_dismissRecommendation_Ljava_lang_String_ == null)
				cb_dismissRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DismissRecommendation_Ljava_lang_String_);
			return cb_dismissRecommendation_Ljava_lang_String_;
		}
	
		/// <summary>
		/// Converts the incoming Java string to a managed string with DoNotTransfer, so the
		/// reference Java passed in stays owned by the JNI caller, then forwards it.
		/// </summary>
		static void n_DismissRecommendation_Ljava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DismissRecommendation (p0);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached dismissRecommendation method ID, zero until the first call.
		/// </summary>
		global::System.IntPtr id_dismissRecommendation_Ljava_lang_String_;
		/// <summary>
		/// Creates a new Java string local reference from p0 and passes it as the single argument
		/// slot. The reference is deleted after the call so that repeated calls do not build up
		/// local references in the current JNI frame.
		/// </summary>
		public unsafe void DismissRecommendation (string p0)
		{
			if (id_dismissRecommendation_Ljava_lang_String_ == IntPtr.Zero)
				id_dismissRecommendation_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "dismissRecommendation", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_dismissRecommendation_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}
	
		/// <summary>
		/// Shared callback delegate for getBlacklistedPackages, created on first request.
		/// </summary>
		static global::System.Delegate cb_getBlacklistedPackages;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetBlacklistedPackages; the cached delegate is reused on later calls.
		/// </summary>
		static global::System.Delegate GetGetBlacklistedPackagesHandler ()
		{
			if (cb_getBlacklistedPackages == null)
				cb_getBlacklistedPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBlacklistedPackages);
			return cb_getBlacklistedPackages;
		}
	
		/// <summary>
		/// Asks the managed implementation for its packages and builds a new Java String[] from
		/// them, which becomes the Java return value.
		/// </summary>
		static IntPtr n_GetBlacklistedPackages (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetBlacklistedPackages ());
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached getBlacklistedPackages method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_getBlacklistedPackages;
		/// <summary>
		/// The signature "()[Ljava/lang/String;" takes no arguments and returns a String array.
		/// TransferLocalRef hands the returned local reference to GetArray, which copies the
		/// elements into a new managed string[] and takes over releasing that reference.
		/// </summary>
		public unsafe string[] GetBlacklistedPackages ()
		{
			if (id_getBlacklistedPackages == IntPtr.Zero)
				id_getBlacklistedPackages = JNIEnv.GetMethodID (class_ref, "getBlacklistedPackages", "()[Ljava/lang/String;");
			return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getBlacklistedPackages), JniHandleOwnership.TransferLocalRef, typeof (string));
		}
	
		/// <summary>
		/// Shared callback delegate for getImageForRecommendation, created on first request.
		/// </summary>
		static global::System.Delegate cb_getImageForRecommendation_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetImageForRecommendation and caches the delegate.
		/// </summary>
		static global::System.Delegate GetGetImageForRecommendation_Ljava_lang_String_Handler ()
		{
			if (cb_getImageForRecommendation_Ljava_lang_String_ == null)
				cb_getImageForRecommendation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetImageForRecommendation_Ljava_lang_String_);
			return cb_getImageForRecommendation_Ljava_lang_String_;
		}
	
		/// <summary>
		/// Converts the Java string argument, asks the managed implementation for a Bitmap, and
		/// turns it into a new local JNI handle that Java receives as the return value.
		/// </summary>
		static IntPtr n_GetImageForRecommendation_Ljava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageForRecommendation (p0));
			return __ret;
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached getImageForRecommendation method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_getImageForRecommendation_Ljava_lang_String_;
		/// <summary>
		/// Passes p0 as a new Java string and wraps the returned object as a managed Bitmap with
		/// TransferLocalRef, so the wrapper owns that reference. The string's local reference is
		/// deleted only after the result has been wrapped, then the Bitmap is returned.
		/// </summary>
		public unsafe global::Android.Graphics.Bitmap GetImageForRecommendation (string p0)
		{
			if (id_getImageForRecommendation_Ljava_lang_String_ == IntPtr.Zero)
				id_getImageForRecommendation_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getImageForRecommendation", "(Ljava/lang/String;)Landroid/graphics/Bitmap;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			global::Android.Graphics.Bitmap __ret = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (JNIEnv.CallObjectMethod  (Handle, id_getImageForRecommendation_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}
	
		/// <summary>
		/// Shared callback delegate for getRecommendationsPackages, created on first request.
		/// </summary>
		static global::System.Delegate cb_getRecommendationsPackages;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetRecommendationsPackages and caches the delegate.
		/// </summary>
		static global::System.Delegate GetGetRecommendationsPackagesHandler ()
		{
			if (cb_getRecommendationsPackages == null)
				cb_getRecommendationsPackages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRecommendationsPackages);
			return cb_getRecommendationsPackages;
		}
	
		/// <summary>
		/// Same path as n_GetBlacklistedPackages: the managed array comes back to Java as a newly
		/// built String[].
		/// </summary>
		static IntPtr n_GetRecommendationsPackages (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetRecommendationsPackages ());
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached getRecommendationsPackages method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_getRecommendationsPackages;
		/// <summary>
		/// Same marshalling as GetBlacklistedPackages: a no-argument call whose String[] result is
		/// copied into a managed array, with ownership of the local reference passed to GetArray.
		/// </summary>
		public unsafe string[] GetRecommendationsPackages ()
		{
			if (id_getRecommendationsPackages == IntPtr.Zero)
				id_getRecommendationsPackages = JNIEnv.GetMethodID (class_ref, "getRecommendationsPackages", "()[Ljava/lang/String;");
			return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getRecommendationsPackages), JniHandleOwnership.TransferLocalRef, typeof (string));
		}
	
		/// <summary>
		/// Shared callback delegate for onActionOpenLaunchPoint, created on first request.
		/// </summary>
		static global::System.Delegate cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_OnActionOpenLaunchPoint with the two-reference, void-result delegate
		/// shape.
		/// </summary>
		static global::System.Delegate GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
		}
	
		/// <summary>
		/// Converts both Java strings without taking ownership and forwards them in the same order,
		/// p0 then p1, as the Java signature lists them.
		/// </summary>
		static void n_OnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, global::System.IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnActionOpenLaunchPoint (p0, p1);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached onActionOpenLaunchPoint method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Builds two Java strings and places them in slots 0 and 1 to match
		/// "(Ljava/lang/String;Ljava/lang/String;)V". Both local references are deleted after the
		/// call returns.
		/// </summary>
		public unsafe void OnActionOpenLaunchPoint (string p0, string p1)
		{
			if (id_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onActionOpenLaunchPoint", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_onActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}
	
		/// <summary>
		/// Shared callback delegate for onActionOpenRecommendation, created on first request.
		/// </summary>
		static global::System.Delegate cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_OnActionOpenRecommendation and caches the delegate.
		/// </summary>
		static global::System.Delegate GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
		}
	
		/// <summary>
		/// Converts both string arguments and forwards them to the managed implementation in their
		/// original order.
		/// </summary>
		static void n_OnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, global::System.IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnActionOpenRecommendation (p0, p1);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached onActionOpenRecommendation method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Same two-string marshalling as OnActionOpenLaunchPoint, aimed at
		/// onActionOpenRecommendation; both temporary Java strings are freed after the call.
		/// </summary>
		public unsafe void OnActionOpenRecommendation (string p0, string p1)
		{
			if (id_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onActionOpenRecommendation", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_onActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}
	
		/// <summary>
		/// Shared callback delegate for onActionRecommendationImpression, created on first request.
		/// </summary>
		static global::System.Delegate cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_OnActionRecommendationImpression and caches the delegate.
		/// </summary>
		static global::System.Delegate GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_);
			return cb_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
		}
	
		/// <summary>
		/// Converts both string arguments and forwards them to the managed implementation.
		/// </summary>
		static void n_OnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, global::System.IntPtr native_p1)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnActionRecommendationImpression (p0, p1);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached onActionRecommendationImpression method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Same two-string marshalling as the other onAction methods; the local references are
		/// released in the order they were created.
		/// </summary>
		public unsafe void OnActionRecommendationImpression (string p0, string p1)
		{
			if (id_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onActionRecommendationImpression", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_onActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}
	
		/// <summary>
		/// Shared callback delegate for registerPartnerRowClient, created on first request.
		/// </summary>
		static global::System.Delegate cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_RegisterPartnerRowClient with the reference-plus-int, void-result
		/// delegate shape.
		/// </summary>
		static global::System.Delegate GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
		{
			if (cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
				cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
			return cb_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		}
	
		/// <summary>
		/// Resolves the client handle to a managed IRecommendationsClient without taking ownership.
		/// The int argument needs no conversion and is passed through as is.
		/// </summary>
		static void n_RegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, int p1)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterPartnerRowClient (p0, p1);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached registerPartnerRowClient method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		/// <summary>
		/// A null client is sent as IntPtr.Zero, which Java sees as null. Any other client is cast
		/// to Java.Lang.Object to get its Handle, so a client that does not derive from
		/// Java.Lang.Object throws InvalidCastException here. No local reference is created, so
		/// there is nothing to delete afterwards.
		/// </summary>
		public unsafe void RegisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1)
		{
			if (id_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == IntPtr.Zero)
				id_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNIEnv.GetMethodID (class_ref, "registerPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_registerPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I, __args);
		}
	
		/// <summary>
		/// Shared callback delegate for registerRecommendationsClient, created on first request.
		/// </summary>
		static global::System.Delegate cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_RegisterRecommendationsClient and caches the delegate.
		/// </summary>
		static global::System.Delegate GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler ()
		{
			if (cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == null)
				cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I);
			return cb_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		}
	
		/// <summary>
		/// Same conversion as n_RegisterPartnerRowClient: the client handle becomes a managed peer
		/// and the int is passed through.
		/// </summary>
		static void n_RegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, int p1)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterRecommendationsClient (p0, p1);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached registerRecommendationsClient method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I;
		/// <summary>
		/// Passes the client's existing handle, or zero for null, together with the int. As in
		/// RegisterPartnerRowClient, the client must derive from Java.Lang.Object.
		/// </summary>
		public unsafe void RegisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1)
		{
			if (id_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I == IntPtr.Zero)
				id_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I = JNIEnv.GetMethodID (class_ref, "registerRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_registerRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_I, __args);
		}
	
		/// <summary>
		/// Shared callback delegate for setBlacklistedPackages, created on first request.
		/// </summary>
		static global::System.Delegate cb_setBlacklistedPackages_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_SetBlacklistedPackages and caches the delegate.
		/// </summary>
		static global::System.Delegate GetSetBlacklistedPackages_arrayLjava_lang_String_Handler ()
		{
			if (cb_setBlacklistedPackages_arrayLjava_lang_String_ == null)
				cb_setBlacklistedPackages_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBlacklistedPackages_arrayLjava_lang_String_);
			return cb_setBlacklistedPackages_arrayLjava_lang_String_;
		}
	
		/// <summary>
		/// Copies the incoming Java array into a managed string[] and forwards it. Afterwards it
		/// writes the managed elements back into the same Java array, so any element the
		/// implementation replaced is visible to the Java caller. The write-back is skipped when
		/// the array is null.
		/// </summary>
		static void n_SetBlacklistedPackages_arrayLjava_lang_String_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.SetBlacklistedPackages (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached setBlacklistedPackages method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_setBlacklistedPackages_arrayLjava_lang_String_;
		/// <summary>
		/// Builds a Java String[] from p0 and passes it as the only argument. After the call it
		/// copies the Java elements back into p0, so changes Java made to the array reach the
		/// managed caller. The copy-back and the local reference deletion only run when p0 is not
		/// null.
		/// </summary>
		public unsafe void SetBlacklistedPackages (string[] p0)
		{
			if (id_setBlacklistedPackages_arrayLjava_lang_String_ == IntPtr.Zero)
				id_setBlacklistedPackages_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setBlacklistedPackages", "([Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_setBlacklistedPackages_arrayLjava_lang_String_, __args);
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	
		/// <summary>
		/// Shared callback delegate for unregisterPartnerRowClient, created on first request.
		/// </summary>
		static global::System.Delegate cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_UnregisterPartnerRowClient and caches the delegate.
		/// </summary>
		static global::System.Delegate GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
		{
			if (cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
				cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
			return cb_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		}
	
		/// <summary>
		/// Resolves the client handle to its managed peer without taking ownership and forwards it.
		/// </summary>
		static void n_UnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterPartnerRowClient (p0);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached unregisterPartnerRowClient method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		/// <summary>
		/// Passes the client's handle, or zero for null, as the only argument; the client has the
		/// same Java.Lang.Object requirement as the register methods.
		/// </summary>
		public unsafe void UnregisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0)
		{
			if (id_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == IntPtr.Zero)
				id_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNIEnv.GetMethodID (class_ref, "unregisterPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_, __args);
		}
	
		/// <summary>
		/// Shared callback delegate for unregisterRecommendationsClient, created on first request.
		/// </summary>
		static global::System.Delegate cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_UnregisterRecommendationsClient and caches the delegate.
		/// </summary>
		static global::System.Delegate GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler ()
		{
			if (cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == null)
				cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_);
			return cb_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		}
	
		/// <summary>
		/// Resolves the client handle to its managed peer and forwards it to the implementation.
		/// </summary>
		static void n_UnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterRecommendationsClient (p0);
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached unregisterRecommendationsClient method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_;
		/// <summary>
		/// Same single-client marshalling as UnregisterPartnerRowClient, aimed at
		/// unregisterRecommendationsClient.
		/// </summary>
		public unsafe void UnregisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0)
		{
			if (id_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ == IntPtr.Zero)
				id_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_ = JNIEnv.GetMethodID (class_ref, "unregisterRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_, __args);
		}
	
		/// <summary>
		/// Shared callback delegate for asBinder, created on first request.
		/// </summary>
		static global::System.Delegate cb_asBinder;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_AsBinder and caches the delegate.
		/// </summary>
		static global::System.Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}
	
		/// <summary>
		/// Returns the managed implementation's binder to Java as a new local handle made by
		/// ToLocalJniHandle.
		/// </summary>
		static IntPtr n_AsBinder (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169
	
		/// <summary>
		/// Cached asBinder method ID, zero until first use.
		/// </summary>
		global::System.IntPtr id_asBinder;
		/// <summary>
		/// Calls asBinder and wraps the returned object as an IBinder, using TransferLocalRef so
		/// the wrapper takes ownership of the local reference.
		/// </summary>
		public unsafe global::Android.OS.IBinder AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod  (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef);
		}
	
		/// <summary>
		/// The interface's own class, read from _members. Validate checks handles against it,
		/// whereas class_ref holds the concrete class of one particular instance.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
	
		/// <summary>
		/// Exposes the shared peer member table to the Java.Lang.Object base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
	
		/// <summary>
		/// Tells the base class which Java class this instance is bound to: the concrete class held
		/// in class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
	
		/// <summary>
		/// Reports the managed peer type registered in _members.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	
		/// <summary>
		/// Wraps a raw handle as the interface, passing the caller's ownership choice straight
		/// through to Java.Lang.Object.GetObject.
		/// </summary>
		public static global::Com.Google.Android.Tvrecommendations.IRecommendationsService GetObject (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (handle, transfer);
		}
	
		/// <summary>
		/// Runs inside the base constructor call, so a handle whose object does not implement the
		/// Java interface is rejected before any wrapper state or class reference exists. The
		/// InvalidCastException message names both the object's actual class and the expected
		/// interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.tvrecommendations.IRecommendationsService"));
			return handle;
		}
	
		/// <summary>
		/// Deletes the global class reference once and sets it to zero, so a second Dispose does
		/// not delete it again, then lets the base class release the object handle itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
	
		/// <summary>
		/// After Validate succeeds, GetObjectClass returns a local reference to the object's class.
		/// That reference is only valid within the current native frame, so it is copied into a
		/// global reference for later method ID lookups and the local one is deleted.
		/// </summary>
		public IRecommendationsServiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	}
}
