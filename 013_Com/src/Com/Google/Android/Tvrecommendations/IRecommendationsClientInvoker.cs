/*
 * Wraps a Java object that implements the IRecommendationsClient interface so managed code can
 * call it, and also lets Java call managed implementations of the same interface. Outgoing calls
 * look up a JNI method ID on the object's runtime class, which is held in class_ref, cache that ID
 * in an instance field on first use, and invoke it through JNIEnv. Incoming calls arrive at the
 * static n_ methods, which are exposed through delegates that the Get...Handler methods build
 * once. Each n_ method resolves the managed peer for the Java this pointer and calls the interface
 * method on it. Every ID lookup reads class_ref, so the constructor must have set it, and Dispose
 * releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']"
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/IRecommendationsClient", DoNotGenerateAcw=true)]
	internal class IRecommendationsClientInvoker : global::Java.Lang.Object, global::Com.Google.Android.Tvrecommendations.IRecommendationsClient {
		/// <summary>
		/// Global JNI reference to the wrapped object's own runtime class, not to the interface
		/// class, and method IDs are looked up on it. The constructor sets it, and Dispose deletes
		/// it and sets it back to zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the interface class itself, taken from the peer member table. Validate tests
		/// incoming handles against this class, not against class_ref.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base object class_ref as the class to use for its own member lookups.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a handle. The transfer argument states whether the wrapper
		/// takes over the given reference or leaves it with the caller.
		/// </summary>
		public static new global::Com.Google.Android.Tvrecommendations.IRecommendationsClient GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor's argument list, before the base stores the handle. A
		/// Java object that does not implement the interface fails here with an
		/// InvalidCastException that names its actual class. On success the handle is returned
		/// unchanged.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.tvrecommendations.IRecommendationsClient"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when the value is non-zero, and zeroing it afterwards, means a second
			// Dispose does not delete the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// The class reference is released first, and then the base disposes the object handle.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Because Validate sits in the base argument list, an incompatible handle throws before
		/// any of this wrapper's own state is set up.
		/// </summary>
		public IRecommendationsClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only in the current JNI
			// frame. It is promoted to a global reference so that later calls from other frames or
			// threads can use it, and the local one is then deleted to free its slot in the local
			// reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of onAddRecommendation. It is built once and
		/// then reused, so the same delegate stays reachable for as long as native code may call
		/// it.
		/// </summary>
		static Delegate cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request and returns the cached one after that. The cast
		/// to _JniMarshal_PPL_V fixes the native shape as environment, this and one object handle,
		/// returning void, which matches the Java signature.
		/// </summary>
		static Delegate GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
		{
			if (cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
				cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
			return cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		}

		/// <summary>
		/// Entry point when Java calls onAddRecommendation on an object whose implementation is
		/// managed. Both the receiver and the argument are mapped to their managed peers, and then
		/// the managed method runs.
		/// </summary>
		static void n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because both handles belong to the Java caller for the length
			// of the call, so the wrappers must not delete them.
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAddRecommendation (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the method ID, where zero means it has not been looked up yet. The
		/// ID comes from this object's runtime class, so it is kept per instance rather than shared
		/// across instances.
		/// </summary>
		IntPtr id_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		public unsafe void OnAddRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			if (id_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == IntPtr.Zero)
				id_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNIEnv.GetMethodID (class_ref, "onAddRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V");
			// One stack-allocated argument slot. A null p0 is passed as a zero handle, which Java
			// receives as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_, __args);
		}

		static Delegate cb_onClearRecommendations_I;
#pragma warning disable 0169
		static Delegate GetOnClearRecommendations_IHandler ()
		{
			if (cb_onClearRecommendations_I == null)
				cb_onClearRecommendations_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnClearRecommendations_I);
			return cb_onClearRecommendations_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so only the receiver needs mapping to its managed
		/// peer.
		/// </summary>
		static void n_OnClearRecommendations_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnClearRecommendations (p0);
		}
#pragma warning restore 0169

		IntPtr id_onClearRecommendations_I;
		/// <summary>
		/// Follows the same lookup-then-call steps as OnAddRecommendation, passing p0 as a Java int
		/// to match the (I)V signature.
		/// </summary>
		public unsafe void OnClearRecommendations (int p0)
		{
			if (id_onClearRecommendations_I == IntPtr.Zero)
				id_onClearRecommendations_I = JNIEnv.GetMethodID (class_ref, "onClearRecommendations", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onClearRecommendations_I, __args);
		}

		static Delegate cb_onRecommendationBatchEnd;
#pragma warning disable 0169
		static Delegate GetOnRecommendationBatchEndHandler ()
		{
			if (cb_onRecommendationBatchEnd == null)
				cb_onRecommendationBatchEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchEnd);
			return cb_onRecommendationBatchEnd;
		}

		static void n_OnRecommendationBatchEnd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRecommendationBatchEnd ();
		}
#pragma warning restore 0169

		IntPtr id_onRecommendationBatchEnd;
		/// <summary>
		/// With no arguments, the call uses the CallVoidMethod overload that takes no argument
		/// array, so this method needs no unsafe context.
		/// </summary>
		public void OnRecommendationBatchEnd ()
		{
			if (id_onRecommendationBatchEnd == IntPtr.Zero)
				id_onRecommendationBatchEnd = JNIEnv.GetMethodID (class_ref, "onRecommendationBatchEnd", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRecommendationBatchEnd);
		}

		static Delegate cb_onRecommendationBatchStart;
#pragma warning disable 0169
		static Delegate GetOnRecommendationBatchStartHandler ()
		{
			if (cb_onRecommendationBatchStart == null)
				cb_onRecommendationBatchStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchStart);
			return cb_onRecommendationBatchStart;
		}

		static void n_OnRecommendationBatchStart (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnRecommendationBatchStart ();
		}
#pragma warning restore 0169

		IntPtr id_onRecommendationBatchStart;
		public void OnRecommendationBatchStart ()
		{
			if (id_onRecommendationBatchStart == IntPtr.Zero)
				id_onRecommendationBatchStart = JNIEnv.GetMethodID (class_ref, "onRecommendationBatchStart", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRecommendationBatchStart);
		}

		static Delegate cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
		static Delegate GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
		{
			if (cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
				cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
			return cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		}

		static void n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRemoveRecommendation (p0);
		}
#pragma warning restore 0169

		IntPtr id_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		public unsafe void OnRemoveRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			if (id_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == IntPtr.Zero)
				id_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNIEnv.GetMethodID (class_ref, "onRemoveRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_, __args);
		}

		static Delegate cb_onServiceStatusChanged_Z;
#pragma warning disable 0169
		static Delegate GetOnServiceStatusChanged_ZHandler ()
		{
			if (cb_onServiceStatusChanged_Z == null)
				cb_onServiceStatusChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnServiceStatusChanged_Z);
			return cb_onServiceStatusChanged_Z;
		}

		/// <summary>
		/// Z in the JNI signature is Java boolean, and the marshal type hands it to managed code as
		/// a bool.
		/// </summary>
		static void n_OnServiceStatusChanged_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnServiceStatusChanged (p0);
		}
#pragma warning restore 0169

		IntPtr id_onServiceStatusChanged_Z;
		public unsafe void OnServiceStatusChanged (bool p0)
		{
			if (id_onServiceStatusChanged_Z == IntPtr.Zero)
				id_onServiceStatusChanged_Z = JNIEnv.GetMethodID (class_ref, "onServiceStatusChanged", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// The bool is packed into a JValue to match the (Z)V signature.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onServiceStatusChanged_Z, __args);
		}

		static Delegate cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
		static Delegate GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
		{
			if (cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
				cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
			return cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		}

		static void n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUpdateRecommendation (p0);
		}
#pragma warning restore 0169

		IntPtr id_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
		public unsafe void OnUpdateRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			if (id_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == IntPtr.Zero)
				id_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNIEnv.GetMethodID (class_ref, "onUpdateRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_, __args);
		}

		static Delegate cb_asBinder;
#pragma warning disable 0169
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Runs when Java calls asBinder on a managed implementation. The returned IBinder peer is
		/// turned into a new local JNI handle, and that handle is what Java receives as the return
		/// value.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.IRecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		IntPtr id_asBinder;
		/// <summary>
		/// Calls asBinder on the wrapped Java object and returns the result wrapped as a managed
		/// IBinder.
		/// </summary>
		public global::Android.OS.IBinder AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			// CallObjectMethod returns a local reference. TransferLocalRef hands it to the new
			// wrapper, which then owns its release, so it must not also be deleted here.
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_asBinder), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Peer member table keyed by the interface's JNI name, and java_class_ref, JniPeerMembers
		/// and ThresholdType all read it. As a static readonly field, it is initialized before the
		/// first instance is constructed.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsClient", typeof (IRecommendationsClientInvoker));
	}

}
