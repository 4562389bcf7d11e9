/*
 * Connects a Java Binder stub for a recommendations-client interface with managed code in both
 * directions. When Java calls a registered method, the runtime asks the named connector (a
 * Get…Handler method), which builds the delegate once, caches it in a static field and hands it
 * back. That delegate points at a static n_ method, which finds the managed peer from the JNI
 * handle and calls the managed method, so a subclass's override of the abstract or virtual member
 * runs. Calls going the other way pack their arguments into a stack array of JniArgumentValue and
 * call Java through _members, using a "name.signature" key. The outer class and the nested Proxy
 * each keep their own static _members and delegate caches.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']"
  [global::Android.Runtime.Register ("com/google/android/tvrecommendations/IRecommendationsClient$Stub", DoNotGenerateAcw=true)]
  public abstract class RecommendationsClientStub : global::Android.OS.Binder, global::Com.Google.Android.Tvrecommendations.IRecommendationsClient {
    /// <summary>
    /// Uses the new modifier to hide the Binder base's member of the same name, so code using this
    /// type gets the JNI class handle of the Java Stub class resolved by _members.
    /// </summary>
    internal new static IntPtr class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// Returning this class's _members makes instance calls resolve against the Java Stub class
    /// rather than against Binder.
    /// </summary>
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    /// <summary>
    /// Reads from the same _members as JniPeerMembers, so the reported Java class always matches
    /// the class that instance calls resolve against.
    /// </summary>
    protected override IntPtr ThresholdClass {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    /// <summary>
    /// The managed type recorded in _members when it was built, which is
    /// typeof(RecommendationsClientStub).
    /// </summary>
    protected override global::System.Type ThresholdType {
      get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Wraps a Java object that already exists instead of creating one; transfer tells the base how
    /// to treat the incoming reference, for example by taking it over or leaving it with the
    /// caller.
    /// </summary>
    protected RecommendationsClientStub (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
    /// <summary>
    /// One shared lookup table per class, keyed by the JNI class name. The $ marks Stub as a nested
    /// class of the Java interface. Every invocation and handle in this class goes through it.
    /// </summary>
    static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsClient$Stub", typeof (RecommendationsClientStub));

    // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/constructor[@name='IRecommendationsClient.Stub' and count(parameter)=0]"
    [Register (".ctor", "()V", "")]
    public unsafe RecommendationsClientStub () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // JNI signature of a constructor that takes no arguments and returns void; it is used both
      // to start and to finish creating the instance.
      const string __id = "()V";

      // A non-zero handle means a Java object is already bound to this managed object. Going on
      // would create a second Java instance and replace that binding.
      if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
        return;

      try {
        // Passes GetType(), the runtime type, rather than this class, so for a managed subclass
        // the Java class tied to that subclass is the one created.
        var __packed = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
        // Takes over the new local reference before FinishCreateInstance runs the Java
        // constructor, so the handle is bound when construction completes.
        SetHandle (__packed.Handle, JniHandleOwnership.TransferLocalRef);
        _members.InstanceMethods.FinishCreateInstance (__id, this, null);
      } finally {
      }
    }

    /// <summary>
    /// Cached delegate for the asBinder callback. It stays null until the connector first runs and
    /// is reused after that.
    /// </summary>
    static Delegate cb_asBinder;
#pragma warning disable 0169
    /// <summary>
    /// Connector named in the Register attribute on AsBinder. The runtime calls it by name when it
    /// binds the Java method to managed code.
    /// </summary>
    static Delegate GetAsBinderHandler ()
    {
      if (cb_asBinder == null)
        cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
      return cb_asBinder;
    }

    /// <summary>
    /// Entry point when Java calls asBinder. The peer is looked up with DoNotTransfer because the
    /// JNI call still owns native__this.
    /// </summary>
    static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // Calls the virtual AsBinder, so an override runs, and turns the result into a local JNI
      // reference for the Java caller.
      return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='asBinder' and count(parameter)=0]"
    [Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
    public virtual unsafe global::Android.OS.IBinder AsBinder ()
    {
      try {
        // Virtual invocation, so Java picks the most derived Java implementation. The returned
        // local reference is passed to the wrapper on the next line through TransferLocalRef.
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("asBinder.()Landroid/os/IBinder;", this, null);
        return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
      } finally {
      }
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='asInterface' and count(parameter)=1 and parameter[1][@type='android.os.IBinder']]"
    [Register ("asInterface", "(Landroid/os/IBinder;)Lcom/google/android/tvrecommendations/IRecommendationsClient;", "")]
    public static unsafe global::Com.Google.Android.Tvrecommendations.IRecommendationsClient AsInterface (global::Android.OS.IBinder p0)
    {
      // Lookup key of the static Java asInterface method: its name, then its JNI signature (takes
      // an IBinder and returns the client interface).
      const string __id = "asInterface.(Landroid/os/IBinder;)Lcom/google/android/tvrecommendations/IRecommendationsClient;";
      try {
        // One slot, because asInterface takes one parameter. The stack array lives only for this
        // call.
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        // A null binder is sent as IntPtr.Zero, so Java receives null rather than an invalid
        // handle.
        __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
        // Goes through StaticMethods because asInterface belongs to the Java class itself and
        // needs no instance.
        var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
        // Wraps the returned Java object as the managed interface. TransferLocalRef passes
        // ownership of the local reference to the wrapper.
        return global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
      } finally {
      }
    }

    /// <summary>
    /// Cached delegate for the onTransact callback, created on first use by the connector below.
    /// </summary>
    static Delegate cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
    /// <summary>
    /// Connector named in the Register attribute on OnTransact. The runtime uses it to route Java
    /// onTransact calls to n_OnTransact_….
    /// </summary>
    static Delegate GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler ()
    {
      if (cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I == null)
        cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLI_Z) n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I);
      return cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
    }

    /// <summary>
    /// Java-to-managed entry for the Binder transaction callback. The parameters follow
    /// android.os.Binder.onTransact: transaction code, data parcel, reply parcel and flags.
    /// </summary>
    static bool n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2, int p3)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // Both parcels are wrapped with DoNotTransfer because their references belong to the JNI
      // frame of this call.
      global::Android.OS.Parcel p1 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p1, JniHandleOwnership.DoNotTransfer);
      global::Android.OS.Parcel p2 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p2, JniHandleOwnership.DoNotTransfer);
      // Dispatches through the virtual OnTransact. With no managed override, the call goes back
      // into Java's onTransact. The boolean result goes back to Java as it is.
      bool __ret = __this.OnTransact (p0, p1, p2, p3);
      return __ret;
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onTransact' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='android.os.Parcel'] and parameter[3][@type='android.os.Parcel'] and parameter[4][@type='int']]"
    [Register ("onTransact", "(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z", "GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler")]
    public virtual unsafe bool OnTransact (int p0, global::Android.OS.Parcel p1, global::Android.OS.Parcel p2, int p3)
    {
      // Managed-to-Java path for onTransact, used both by callers and by the callback above when
      // it is not overridden.
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue [4];
        // The code and flags integers go by value, the parcels as handles, or IntPtr.Zero for
        // null, in the order of the JNI signature (I, Parcel, Parcel, I).
        __args [0] = new JniArgumentValue (p0);
        __args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
        __args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
        __args [3] = new JniArgumentValue (p3);
        // Virtual invocation by name and signature, so a Java subclass's onTransact runs if one
        // exists. Its boolean result is returned unchanged.
        var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("onTransact.(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z", this, __args);
        return __rm;
      } finally {
      }
    }

    /// <summary>
    /// Cached delegate for the onAddRecommendation callback. It stays null until its connector is
    /// first called.
    /// </summary>
    static Delegate cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
    /// <summary>
    /// Connector named in the Register attribute on the abstract OnAddRecommendation, which every
    /// concrete subclass must implement.
    /// </summary>
    static Delegate GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
    {
      if (cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
        cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
      return cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
    }

    /// <summary>
    /// Called from Java when a recommendation is added. Both this object and the recommendation are
    /// resolved to managed wrappers before dispatch.
    /// </summary>
    static void n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // The recommendation reference belongs to the JNI frame, hence DoNotTransfer. A Java null
      // passes through as the handle value IntPtr.Zero.
      global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
      // Goes straight to the subclass's implementation; this class has no Java-forwarding fallback
      // for these callbacks.
      __this.OnAddRecommendation (p0);
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onClearRecommendations callback.
    /// </summary>
    static Delegate cb_onClearRecommendations_I;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnClearRecommendations; the delegate type takes one int after the environment
    /// and object pointers.
    /// </summary>
    static Delegate GetOnClearRecommendations_IHandler ()
    {
      if (cb_onClearRecommendations_I == null)
        cb_onClearRecommendations_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnClearRecommendations_I);
      return cb_onClearRecommendations_I;
    }

    /// <summary>
    /// The int argument reaches the abstract handler unchanged; no managed wrapper is needed for a
    /// primitive.
    /// </summary>
    static void n_OnClearRecommendations_I (IntPtr jnienv, IntPtr native__this, int p0)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      __this.OnClearRecommendations (p0);
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onRecommendationBatchEnd callback.
    /// </summary>
    static Delegate cb_onRecommendationBatchEnd;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnRecommendationBatchEnd; the delegate takes only the environment and object
    /// pointers and returns void.
    /// </summary>
    static Delegate GetOnRecommendationBatchEndHandler ()
    {
      if (cb_onRecommendationBatchEnd == null)
        cb_onRecommendationBatchEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchEnd);
      return cb_onRecommendationBatchEnd;
    }

    /// <summary>
    /// Java-to-managed entry for the end of a batch; resolves the peer and calls the abstract
    /// handler.
    /// </summary>
    static void n_OnRecommendationBatchEnd (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      __this.OnRecommendationBatchEnd ();
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onRecommendationBatchStart callback.
    /// </summary>
    static Delegate cb_onRecommendationBatchStart;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnRecommendationBatchStart, same shape as the batch-end connector.
    /// </summary>
    static Delegate GetOnRecommendationBatchStartHandler ()
    {
      if (cb_onRecommendationBatchStart == null)
        cb_onRecommendationBatchStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchStart);
      return cb_onRecommendationBatchStart;
    }

    /// <summary>
    /// Java-to-managed entry for the start of a batch; resolves the peer and calls the abstract
    /// handler.
    /// </summary>
    static void n_OnRecommendationBatchStart (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      __this.OnRecommendationBatchStart ();
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onRemoveRecommendation callback.
    /// </summary>
    static Delegate cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnRemoveRecommendation; its delegate takes one object reference.
    /// </summary>
    static Delegate GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
    {
      if (cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
        cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
      return cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
    }

    /// <summary>
    /// Java-to-managed entry for removals; wraps the recommendation the same way as the add
    /// callback.
    /// </summary>
    static void n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
      __this.OnRemoveRecommendation (p0);
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onServiceStatusChanged callback.
    /// </summary>
    static Delegate cb_onServiceStatusChanged_Z;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnServiceStatusChanged; its delegate type carries a boolean (Z in the JNI
    /// signature).
    /// </summary>
    static Delegate GetOnServiceStatusChanged_ZHandler ()
    {
      if (cb_onServiceStatusChanged_Z == null)
        cb_onServiceStatusChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnServiceStatusChanged_Z);
      return cb_onServiceStatusChanged_Z;
    }

    /// <summary>
    /// The Java boolean arrives as a managed bool and is passed to the abstract handler unchanged.
    /// </summary>
    static void n_OnServiceStatusChanged_Z (IntPtr jnienv, IntPtr native__this, bool p0)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      __this.OnServiceStatusChanged (p0);
    }
#pragma warning restore 0169

    /// <summary>
    /// Cached delegate for the onUpdateRecommendation callback.
    /// </summary>
    static Delegate cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
    /// <summary>
    /// Connector for OnUpdateRecommendation; its delegate takes one object reference.
    /// </summary>
    static Delegate GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
    {
      if (cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
        cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
      return cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
    }

    /// <summary>
    /// Java-to-managed entry for updates; wraps the recommendation with DoNotTransfer and calls the
    /// abstract handler.
    /// </summary>
    static void n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
      global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
      __this.OnUpdateRecommendation (p0);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onAddRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
    [Register ("onAddRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
    public abstract void OnAddRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onClearRecommendations' and count(parameter)=1 and parameter[1][@type='int']]"
    [Register ("onClearRecommendations", "(I)V", "GetOnClearRecommendations_IHandler")]
    public abstract void OnClearRecommendations (int p0);


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onRecommendationBatchEnd' and count(parameter)=0]"
    [Register ("onRecommendationBatchEnd", "()V", "GetOnRecommendationBatchEndHandler")]
    public abstract void OnRecommendationBatchEnd ();


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onRecommendationBatchStart' and count(parameter)=0]"
    [Register ("onRecommendationBatchStart", "()V", "GetOnRecommendationBatchStartHandler")]
    public abstract void OnRecommendationBatchStart ();


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onRemoveRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
    [Register ("onRemoveRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
    public abstract void OnRemoveRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onServiceStatusChanged' and count(parameter)=1 and parameter[1][@type='boolean']]"
    [Register ("onServiceStatusChanged", "(Z)V", "GetOnServiceStatusChanged_ZHandler")]
    public abstract void OnServiceStatusChanged (bool p0);


    // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/method[@name='onUpdateRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
    [Register ("onUpdateRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
    public abstract void OnUpdateRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);

    /// <summary>
    /// Wraps the Java Proxy class nested in the Stub. Unlike the outer class it is concrete: every
    /// interface method has a virtual body that forwards to Java. Each also has a callback, so a
    /// managed subclass override runs when Java calls that method.
    /// </summary>
    [global::Android.Runtime.Register ("com/google/android/tvrecommendations/IRecommendationsClient$Stub$Proxy", DoNotGenerateAcw=true)]
    public class Proxy : global::Java.Lang.Object, global::Com.Google.Android.Tvrecommendations.IRecommendationsClient {
      /// <summary>
      /// Separate from the outer class's _members, so Proxy calls resolve against the Java Proxy
      /// class and not against the Stub.
      /// </summary>
      static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsClient$Stub$Proxy", typeof (Proxy));

      /// <summary>
      /// JNI class handle of the Java Proxy class, read from this class's own _members.
      /// </summary>
      internal static IntPtr class_ref {
        get {
          return _members.JniPeerType.PeerReference.Handle;
        }
      }

      /// <summary>
      /// Gives instance calls on a Proxy this class's table, so method lookups find the Proxy's
      /// Java methods.
      /// </summary>
      public override global::Java.Interop.JniPeerMembers JniPeerMembers {
        get { return _members; }
      }

      /// <summary>
      /// Same source as JniPeerMembers, keeping the reported Java class consistent with the class
      /// used for calls.
      /// </summary>
      protected override IntPtr ThresholdClass {
        get { return _members.JniPeerType.PeerReference.Handle; }
      }

      /// <summary>
      /// The managed type recorded in this class's _members, which is typeof(Proxy).
      /// </summary>
      protected override global::System.Type ThresholdType {
        get { return _members.ManagedPeerType; }
      }

      /// <summary>
      /// No public constructor is declared, so this handle-wrapping constructor is the only way to
      /// get a Proxy. It binds to a Java object that already exists.
      /// </summary>
      protected Proxy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

      /// <summary>
      /// Cached delegate for the getInterfaceDescriptor callback.
      /// </summary>
      static Delegate cb_getInterfaceDescriptor;
#pragma warning disable 0169
      /// <summary>
      /// Connector named in the Register attribute on the InterfaceDescriptor getter.
      /// </summary>
      static Delegate GetGetInterfaceDescriptorHandler ()
      {
        if (cb_getInterfaceDescriptor == null)
          cb_getInterfaceDescriptor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInterfaceDescriptor);
        return cb_getInterfaceDescriptor;
      }

      /// <summary>
      /// Java-to-managed entry for getInterfaceDescriptor; returns the property value to Java.
      /// </summary>
      static IntPtr n_GetInterfaceDescriptor (IntPtr jnienv, IntPtr native__this)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // Creates a new Java string from the managed property value, so an override of
        // InterfaceDescriptor is what Java receives.
        return JNIEnv.NewString (__this.InterfaceDescriptor);
      }
#pragma warning restore 0169

      /// <summary>
      /// Exposes getInterfaceDescriptor as a property. The attribute sits on the getter because
      /// that accessor maps to the Java method.
      /// </summary>
      public virtual unsafe string InterfaceDescriptor {
        [global::Android.Runtime.Register ("getInterfaceDescriptor", "()Ljava/lang/String;", "GetGetInterfaceDescriptorHandler")] get {
          try {
            // Virtual invocation with no arguments; the result is a local reference to a Java
            // string.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getInterfaceDescriptor.()Ljava/lang/String;", this, null);
            // Converts the Java string to a managed string, passing on ownership of the local
            // reference with TransferLocalRef.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
          } finally {
          }
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's asBinder callback, separate from the outer class's field
      /// of the same name.
      /// </summary>
      static Delegate cb_asBinder;
#pragma warning disable 0169
      /// <summary>
      /// Connector for the Proxy's AsBinder, which has its own Register attribute.
      /// </summary>
      static Delegate GetAsBinderHandler ()
      {
        if (cb_asBinder == null)
          cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
        return cb_asBinder;
      }

      /// <summary>
      /// Java-to-managed entry for asBinder on a Proxy; resolves the peer as a Proxy, not as the
      /// Stub.
      /// </summary>
      static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // Turns the managed binder result into a local JNI reference for the Java caller.
        return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='asBinder' and count(parameter)=0]"
      [Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
      public virtual unsafe global::Android.OS.IBinder AsBinder ()
      {
        try {
          // Virtual invocation of the Java Proxy's asBinder through this class's _members.
          var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("asBinder.()Landroid/os/IBinder;", this, null);
          // Wraps the returned binder as a managed IBinder, passing ownership of the local
          // reference with TransferLocalRef.
          return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        } finally {
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onAddRecommendation callback.
      /// </summary>
      static Delegate cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
      /// <summary>
      /// Connector named in the Register attribute on Proxy.OnAddRecommendation.
      /// </summary>
      static Delegate GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
      {
        if (cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
          cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
        return cb_onAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
      }

      /// <summary>
      /// Java-to-managed entry; resolves the Proxy and the recommendation, then calls the virtual
      /// method.
      /// </summary>
      static void n_OnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
        // Without a managed override, this calls the forwarding method below, which invokes the
        // Java Proxy method.
        __this.OnAddRecommendation (p0);
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onAddRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
      [Register ("onAddRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
      public virtual unsafe void OnAddRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
      {
        // Managed-to-Java path for adding a recommendation.
        try {
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          // A null recommendation is sent as IntPtr.Zero.
          __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onAddRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
        } finally {
          // Keeps p0 reachable until the Java call has returned, so its handle cannot be released
          // by collection while Java is still using it.
          global::System.GC.KeepAlive (p0);
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onClearRecommendations callback.
      /// </summary>
      static Delegate cb_onClearRecommendations_I;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnClearRecommendations.
      /// </summary>
      static Delegate GetOnClearRecommendations_IHandler ()
      {
        if (cb_onClearRecommendations_I == null)
          cb_onClearRecommendations_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnClearRecommendations_I);
        return cb_onClearRecommendations_I;
      }

      /// <summary>
      /// Java-to-managed entry; passes the int to the virtual method.
      /// </summary>
      static void n_OnClearRecommendations_I (IntPtr jnienv, IntPtr native__this, int p0)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.OnClearRecommendations (p0);
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onClearRecommendations' and count(parameter)=1 and parameter[1][@type='int']]"
      [Register ("onClearRecommendations", "(I)V", "GetOnClearRecommendations_IHandler")]
      public virtual unsafe void OnClearRecommendations (int p0)
      {
        // The int goes by value, so unlike the object-taking methods there is nothing to keep
        // alive.
        try {
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          __args [0] = new JniArgumentValue (p0);
          // Virtual invocation of the Java method with signature (I)V.
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onClearRecommendations.(I)V", this, __args);
        } finally {
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onRecommendationBatchEnd callback.
      /// </summary>
      static Delegate cb_onRecommendationBatchEnd;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnRecommendationBatchEnd.
      /// </summary>
      static Delegate GetOnRecommendationBatchEndHandler ()
      {
        if (cb_onRecommendationBatchEnd == null)
          cb_onRecommendationBatchEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchEnd);
        return cb_onRecommendationBatchEnd;
      }

      /// <summary>
      /// Java-to-managed entry; calls the virtual method on the resolved Proxy.
      /// </summary>
      static void n_OnRecommendationBatchEnd (IntPtr jnienv, IntPtr native__this)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.OnRecommendationBatchEnd ();
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onRecommendationBatchEnd' and count(parameter)=0]"
      [Register ("onRecommendationBatchEnd", "()V", "GetOnRecommendationBatchEndHandler")]
      public virtual unsafe void OnRecommendationBatchEnd ()
      {
        try {
          // No parameters, so null is passed instead of an argument array.
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onRecommendationBatchEnd.()V", this, null);
        } finally {
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onRecommendationBatchStart callback.
      /// </summary>
      static Delegate cb_onRecommendationBatchStart;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnRecommendationBatchStart.
      /// </summary>
      static Delegate GetOnRecommendationBatchStartHandler ()
      {
        if (cb_onRecommendationBatchStart == null)
          cb_onRecommendationBatchStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnRecommendationBatchStart);
        return cb_onRecommendationBatchStart;
      }

      /// <summary>
      /// Java-to-managed entry; calls the virtual method on the resolved Proxy.
      /// </summary>
      static void n_OnRecommendationBatchStart (IntPtr jnienv, IntPtr native__this)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.OnRecommendationBatchStart ();
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onRecommendationBatchStart' and count(parameter)=0]"
      [Register ("onRecommendationBatchStart", "()V", "GetOnRecommendationBatchStartHandler")]
      public virtual unsafe void OnRecommendationBatchStart ()
      {
        try {
          // No parameters, so null is passed instead of an argument array.
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onRecommendationBatchStart.()V", this, null);
        } finally {
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onRemoveRecommendation callback.
      /// </summary>
      static Delegate cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnRemoveRecommendation.
      /// </summary>
      static Delegate GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
      {
        if (cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
          cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
        return cb_onRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
      }

      /// <summary>
      /// Java-to-managed entry; wraps the recommendation with DoNotTransfer and calls the virtual
      /// method.
      /// </summary>
      static void n_OnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
        __this.OnRemoveRecommendation (p0);
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onRemoveRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
      [Register ("onRemoveRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
      public virtual unsafe void OnRemoveRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
      {
        // Managed-to-Java path for removing a recommendation.
        try {
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          // A null recommendation is sent as IntPtr.Zero.
          __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onRemoveRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
        } finally {
          // Keeps p0 alive across the Java call so its handle stays valid until the call returns.
          global::System.GC.KeepAlive (p0);
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onServiceStatusChanged callback.
      /// </summary>
      static Delegate cb_onServiceStatusChanged_Z;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnServiceStatusChanged.
      /// </summary>
      static Delegate GetOnServiceStatusChanged_ZHandler ()
      {
        if (cb_onServiceStatusChanged_Z == null)
          cb_onServiceStatusChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnServiceStatusChanged_Z);
        return cb_onServiceStatusChanged_Z;
      }

      /// <summary>
      /// Java-to-managed entry; passes the boolean to the virtual method.
      /// </summary>
      static void n_OnServiceStatusChanged_Z (IntPtr jnienv, IntPtr native__this, bool p0)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.OnServiceStatusChanged (p0);
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onServiceStatusChanged' and count(parameter)=1 and parameter[1][@type='boolean']]"
      [Register ("onServiceStatusChanged", "(Z)V", "GetOnServiceStatusChanged_ZHandler")]
      public virtual unsafe void OnServiceStatusChanged (bool p0)
      {
        try {
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          // The bool goes by value as a JNI boolean.
          __args [0] = new JniArgumentValue (p0);
          // Virtual invocation of the Java method with signature (Z)V.
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onServiceStatusChanged.(Z)V", this, __args);
        } finally {
        }
      }

      /// <summary>
      /// Cached delegate for the Proxy's onUpdateRecommendation callback.
      /// </summary>
      static Delegate cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
#pragma warning disable 0169
      /// <summary>
      /// Connector for Proxy.OnUpdateRecommendation.
      /// </summary>
      static Delegate GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler ()
      {
        if (cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ == null)
          cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_);
        return cb_onUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_;
      }

      /// <summary>
      /// Java-to-managed entry; wraps the recommendation and calls the virtual method.
      /// </summary>
      static void n_OnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
      {
        global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub.Proxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        global::Com.Google.Android.Tvrecommendations.TvRecommendation p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.TvRecommendation> (native_p0, JniHandleOwnership.DoNotTransfer);
        __this.OnUpdateRecommendation (p0);
      }
#pragma warning restore 0169

      // Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient.Stub']/interface[@name='IRecommendationsClient.Stub.Proxy']/method[@name='onUpdateRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
      [Register ("onUpdateRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
      public virtual unsafe void OnUpdateRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
      {
        // Managed-to-Java path for updating a recommendation.
        try {
          JniArgumentValue* __args = stackalloc JniArgumentValue [1];
          // A null recommendation is sent as IntPtr.Zero.
          __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
          _members.InstanceMethods.InvokeVirtualVoidMethod ("onUpdateRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
        } finally {
          // Keeps p0 alive until the Java call returns, matching the add and remove methods.
          global::System.GC.KeepAlive (p0);
        }
      }

    }

  }
}
