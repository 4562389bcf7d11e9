/*
 * Declares a managed abstract client for the TV recommendations service, plus an invoker for Java
 * instances whose managed type is unknown. Connect binds the service through the Context saved by
 * the constructor and keeps at most one Connection at a time. The Connection forwards Android's
 * connected and lost callbacks to the abstract OnConnected and OnDisconnected, and Disconnect
 * unbinds and then calls OnDisconnected itself. The static n_ methods and their Get...Handler
 * factories let calls arriving from Java through JNI reach the managed overrides, first resolving
 * the managed instance from its handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']"
	/// <summary>
	/// Binds to the recommendations service; a subclass hears of the connection (with the service's
	/// interface) and of its loss. There is no Java side here: connect and disconnect do plainly what
	/// the library's Java class does, binding the service that the device offers under
	/// <see cref="ServiceAction"/>.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/RecommendationsClient", DoNotGenerateAcw=true)]
	public abstract partial class RecommendationsClient : global::Java.Lang.Object {
		/// <summary>
		/// Member table keyed by the Java class name and this managed type. The class handle, the
		/// threshold properties and the constructor call all go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/RecommendationsClient", typeof (RecommendationsClient));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; no Java instance is created on this
		/// path.
		/// </summary>
		protected RecommendationsClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']/constructor[@name='RecommendationsClient' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe RecommendationsClient (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";
			// The context is stored before the handle check, so it is set even when the Java
			// object already exists.
			_context = p0;

			// An object that already has a Java handle gets no second Java instance.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The actual runtime type is passed, so a subclass is constructed through its own
				// registration. SetHandle then takes ownership of the returned local reference.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps p0 reachable until Java has used its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']/method[@name='connect' and count(parameter)=0]"
		[Register ("connect", "()V", "GetConnectHandler")]
		public virtual void Connect ()
		{
			// A second Connect while a connection is held does nothing. The Connection is stored
			// before BindService, and AutoCreate asks Android to create the service if it is not
			// running.
			if (_connection == null) {
				_connection = new Connection (this);
				_context.BindService (new global::Android.Content.Intent (ServiceAction), _connection, global::Android.Content.Bind.AutoCreate);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual void Disconnect ()
		{
			// Disconnect without a prior Connect does nothing. Android does not report an unbind
			// to OnServiceDisconnected, so OnDisconnected is called here. A subclass can therefore
			// hear it twice: once when Android reports a lost service, and again here, since
			// _connection stays set after a loss.
			if (_connection != null) {
				_context.UnbindService (_connection);
				_connection = null;
				OnDisconnected ();
			}
		}

		/// <summary>The action under which the device offers the recommendations service.</summary>
		public const string ServiceAction = "com.google.android.tvrecommendations.IRecommendationsService";

		readonly global::Android.Content.Context _context;
		/// <summary>
		/// Non-null from Connect until Disconnect; it is both the guard against binding twice and
		/// the handle passed to UnbindService.
		/// </summary>
		Connection _connection;

		/// <summary>Hands the bound service's interface, or its loss, to the client.</summary>
		sealed class Connection : global::Java.Lang.Object, global::Android.Content.IServiceConnection {
			readonly RecommendationsClient _client;

			public Connection (RecommendationsClient client)
			{
				_client = client;
			}

			public void OnServiceConnected (global::Android.Content.ComponentName name, global::Android.OS.IBinder service)
			{
				// The as cast hands OnConnected null when the binder is not an
				// IRecommendationsService.
				_client.OnConnected (service as global::Com.Google.Android.Tvrecommendations.IRecommendationsService);
			}

			public void OnServiceDisconnected (global::Android.Content.ComponentName name)
			{
				_client.OnDisconnected ();
			}
		}

		/// <summary>
		/// Delegate created on first request and then reused; the Register attribute on OnConnected
		/// names the factory below.
		/// </summary>
		static Delegate cb_onConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_;
#pragma warning disable 0169
		static Delegate GetOnConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_Handler ()
		{
			if (cb_onConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_ == null)
				cb_onConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_);
			return cb_onConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_;
		}

		/// <summary>
		/// Resolves the managed client for the Java this, wraps the binder without taking
		/// ownership, and calls the managed override.
		/// </summary>
		static void n_OnConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Android.Tvrecommendations.IRecommendationsService p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.IRecommendationsService> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnected (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']/method[@name='onConnected' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsService']]"
		[Register ("onConnected", "(Lcom/google/android/tvrecommendations/IRecommendationsService;)V", "GetOnConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_Handler")]
		protected abstract void OnConnected (global::Com.Google.Android.Tvrecommendations.IRecommendationsService p0);

		static Delegate cb_onDisconnected;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy creation as the OnConnected factory, named by OnDisconnected's Register
		/// attribute.
		/// </summary>
		static Delegate GetOnDisconnectedHandler ()
		{
			if (cb_onDisconnected == null)
				cb_onDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDisconnected);
			return cb_onDisconnected;
		}

		static void n_OnDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Android.Tvrecommendations.RecommendationsClient __this = global::Java.Lang.Object.GetObject<global::Com.Google.Android.Tvrecommendations.RecommendationsClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnected ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='RecommendationsClient']/method[@name='onDisconnected' and count(parameter)=0]"
		[Register ("onDisconnected", "()V", "GetOnDisconnectedHandler")]
		protected abstract void OnDisconnected ();
	}

	/// <summary>
	/// Wraps a Java RecommendationsClient whose managed class is not known; its callbacks go to Java.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/RecommendationsClient", DoNotGenerateAcw=true)]
	internal partial class RecommendationsClientInvoker : RecommendationsClient {

		public RecommendationsClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// A separate member table keyed to the invoker type, so that its calls go through the Java
		/// class's own methods.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/RecommendationsClient", typeof (RecommendationsClientInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[Register ("onConnected", "(Lcom/google/android/tvrecommendations/IRecommendationsService;)V", "GetOnConnected_Lcom_google_android_tvrecommendations_IRecommendationsService_Handler")]
		protected override unsafe void OnConnected (global::Com.Google.Android.Tvrecommendations.IRecommendationsService p0)
		{
			// Calls the Java implementation of onConnected through JNI rather than managed code.
			const string __id = "onConnected.(Lcom/google/android/tvrecommendations/IRecommendationsService;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		[Register ("onDisconnected", "()V", "GetOnDisconnectedHandler")]
		protected override unsafe void OnDisconnected ()
		{
			const string __id = "onDisconnected.()V";
			try {
				// Takes no arguments, so there is nothing to keep alive and the finally block is
				// empty.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}
	}
}
