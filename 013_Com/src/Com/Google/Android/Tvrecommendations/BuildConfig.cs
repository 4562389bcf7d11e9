/*
 * Wraps a Java class as a sealed managed peer. One shared JniPeerMembers object, keyed by the JNI
 * class name, supplies the class handle and the helpers that the properties and the constructor
 * use. The Java class's build values are exposed as C# compile-time constants, which are copied
 * into calling code at compile time, so changing one means recompiling the code that uses it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		/// <summary>
		/// A single static instance serves every BuildConfig object, and class_ref, JniPeerMembers,
		/// ThresholdClass and ThresholdType all read the JNI class through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/BuildConfig", typeof (BuildConfig));

		/// <summary>
		/// Gives the raw JNI class handle, taken from the same peer type that ThresholdClass
		/// returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base class which Java class and managed type
		/// this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// passed reference or leaves it with the caller.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if the base constructor has already attached a Java object, so no
			// second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference peerReference;

				// Creation runs in three steps: StartCreateInstance makes the Java object with the
				// no-argument signature "()V", SetHandle adopts its local reference with
				// TransferLocalRef, and FinishCreateInstance completes the call on this, which by
				// then needs its handle.
				peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (peerReference.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);

			} finally {
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.google.android.tvrecommendations";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "";
	}
}
