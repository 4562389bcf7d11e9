using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']"
	/// <summary>
	/// One recommendation as the service sends it: its key and group, texts, images, ordering and
	/// the intent that opens it. There is no Java side here: the values are kept on this object, set
	/// by the service that makes it.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/tvrecommendations/TvRecommendation", DoNotGenerateAcw=true)]
	public partial class TvRecommendation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/tvrecommendations/TvRecommendation", typeof (TvRecommendation));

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

		protected TvRecommendation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>A recommendation as the service makes it, its values given by initializers.</summary>
		public TvRecommendation () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {}

		public virtual int Width {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getWidth' and count(parameter)=0]"
			[Register ("getWidth", "()I", "GetGetWidthHandler")] get; init;
		}

		public virtual int Height {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getHeight' and count(parameter)=0]"
			[Register ("getHeight", "()I", "GetGetHeightHandler")] get; init;
		}

		public virtual int BadgeIcon {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getBadgeIcon' and count(parameter)=0]"
			[Register ("getBadgeIcon", "()I", "GetGetBadgeIconHandler")] get; init;
		}

		public virtual double Score {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getScore' and count(parameter)=0]"
			[Register ("getScore", "()D", "GetGetScoreHandler")] get; init;
		}

		public virtual bool IsAutoDismiss {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='isAutoDismiss' and count(parameter)=0]"
			[Register ("isAutoDismiss", "()Z", "GetIsAutoDismissHandler")] get; init;
		}

		public virtual global::Android.Graphics.Bitmap ContentImage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getContentImage' and count(parameter)=0]"
			[Register ("getContentImage", "()Landroid/graphics/Bitmap;", "GetGetContentImageHandler")] get; init;
		}

		public virtual global::Android.App.PendingIntent ContentIntent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getContentIntent' and count(parameter)=0]"
			[Register ("getContentIntent", "()Landroid/app/PendingIntent;", "GetGetContentIntentHandler")] get; init;
		}

		public virtual string Group {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getGroup' and count(parameter)=0]"
			[Register ("getGroup", "()Ljava/lang/String;", "GetGetGroupHandler")] get; init;
		}

		public virtual string Key {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getKey' and count(parameter)=0]"
			[Register ("getKey", "()Ljava/lang/String;", "GetGetKeyHandler")] get; init;
		}

		public virtual string PackageName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getPackageName' and count(parameter)=0]"
			[Register ("getPackageName", "()Ljava/lang/String;", "GetGetPackageNameHandler")] get; init;
		}

		public virtual string SortKey {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getSortKey' and count(parameter)=0]"
			[Register ("getSortKey", "()Ljava/lang/String;", "GetGetSortKeyHandler")] get; init;
		}

		public virtual string SourceName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getSourceName' and count(parameter)=0]"
			[Register ("getSourceName", "()Ljava/lang/String;", "GetGetSourceNameHandler")] get; init;
		}

		public virtual string Text {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getText' and count(parameter)=0]"
			[Register ("getText", "()Ljava/lang/String;", "GetGetTextHandler")] get; init;
		}

		public virtual string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")] get; init;
		}
	}
}
