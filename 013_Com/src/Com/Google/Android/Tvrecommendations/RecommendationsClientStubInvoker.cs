/*
 * Gives managed code a concrete wrapper for Java objects of the IRecommendationsClient$Stub class
 * by overriding each callback of RecommendationsClientStub. Each override packs its single
 * argument, if any, into a stack-allocated JniArgumentValue. It then passes that argument,
 * together with a "name.signature" key, to the static peer member table, which invokes the Java
 * method on this object. The Register attributes tie each override to its Java name and JNI
 * signature. They also name a handler getter for Java-to-managed calls, and those names match the
 * Get...Handler methods in IRecommendationsClientInvoker.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']"
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/IRecommendationsClient$Stub", DoNotGenerateAcw=true)]
	internal class RecommendationsClientStubInvoker : global::Com.Google.Android.Tvrecommendations.RecommendationsClientStub {

		/// <summary>
		/// Takes an existing Java handle, and transfer tells the base whether it owns that
		/// reference. Unlike the IRecommendationsClientInvoker constructor, this one makes no
		/// instance-of check.
		/// </summary>
		public RecommendationsClientStubInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Member table keyed by the Stub's JNI name. The overrides resolve their methods through
		/// it by string key instead of holding their own cached method IDs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/IRecommendationsClient$Stub", typeof (RecommendationsClientStubInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Member lookups are based on this invoker's type as recorded in its own member table.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onAddRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[global::Android.Runtime.Register ("onAddRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
		public override unsafe void OnAddRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			try {
				// The argument is the Java handle of p0, or zero when p0 is null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The method is found from the key and called virtually, so the Java object's own
				// implementation runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("onAddRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
			} finally {
				// Keeps the p0 wrapper reachable until the call returns. Otherwise it could be
				// collected during the call and its handle released while Java is still reading
				// it.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onClearRecommendations' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("onClearRecommendations", "(I)V", "GetOnClearRecommendations_IHandler")]
		public override unsafe void OnClearRecommendations (int p0)
		{
			// An int is passed by value, so nothing needs to be kept alive and the finally block
			// has no work.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("onClearRecommendations.(I)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onRecommendationBatchEnd' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onRecommendationBatchEnd", "()V", "GetOnRecommendationBatchEndHandler")]
		public override unsafe void OnRecommendationBatchEnd ()
		{
			try {
				 // The method takes no arguments, so a null argument pointer is passed.
				 _members.InstanceMethods.InvokeAbstractVoidMethod ("onRecommendationBatchEnd.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onRecommendationBatchStart' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onRecommendationBatchStart", "()V", "GetOnRecommendationBatchStartHandler")]
		public override unsafe void OnRecommendationBatchStart ()
		{
			try {
				 _members.InstanceMethods.InvokeAbstractVoidMethod ("onRecommendationBatchStart.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onRemoveRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[global::Android.Runtime.Register ("onRemoveRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
		public override unsafe void OnRemoveRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			try {
				// The argument is packed the same way as in OnAddRecommendation, with a null p0
				// becoming a zero handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("onRemoveRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
			} finally {
				// The wrapper is kept alive for the same reason as in OnAddRecommendation.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onServiceStatusChanged' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("onServiceStatusChanged", "(Z)V", "GetOnServiceStatusChanged_ZHandler")]
		public override unsafe void OnServiceStatusChanged (bool p0)
		{
			try {
				// A bool is passed by value, so there is no wrapper to keep alive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("onServiceStatusChanged.(Z)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='IRecommendationsClient.Stub']/method[@name='onUpdateRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[global::Android.Runtime.Register ("onUpdateRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler")]
		public override unsafe void OnUpdateRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 reaches Java as null through the zero handle.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("onUpdateRecommendation.(Lcom/google/android/tvrecommendations/TvRecommendation;)V", this, __args);
			} finally {
				// Keeps the wrapper alive until Java has finished with the handle.
				GC.KeepAlive (p0);
			}
		}

	}
}
