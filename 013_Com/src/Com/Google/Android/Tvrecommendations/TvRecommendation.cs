using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']"
	/// <summary>
	/// One recommendation as the service sends it: its key and group, texts, images, ordering and
	/// the intent that opens it.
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

		public virtual unsafe int Width {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getWidth' and count(parameter)=0]"
			[Register ("getWidth", "()I", "GetGetWidthHandler")]
			get {
				const string __id = "getWidth.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe int Height {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getHeight' and count(parameter)=0]"
			[Register ("getHeight", "()I", "GetGetHeightHandler")]
			get {
				const string __id = "getHeight.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe int BadgeIcon {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getBadgeIcon' and count(parameter)=0]"
			[Register ("getBadgeIcon", "()I", "GetGetBadgeIconHandler")]
			get {
				const string __id = "getBadgeIcon.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe double Score {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getScore' and count(parameter)=0]"
			[Register ("getScore", "()D", "GetGetScoreHandler")]
			get {
				const string __id = "getScore.()D";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe bool IsAutoDismiss {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='isAutoDismiss' and count(parameter)=0]"
			[Register ("isAutoDismiss", "()Z", "GetIsAutoDismissHandler")]
			get {
				const string __id = "isAutoDismiss.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe global::Android.Graphics.Bitmap ContentImage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getContentImage' and count(parameter)=0]"
			[Register ("getContentImage", "()Landroid/graphics/Bitmap;", "GetGetContentImageHandler")]
			get {
				const string __id = "getContentImage.()Landroid/graphics/Bitmap;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe global::Android.App.PendingIntent ContentIntent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getContentIntent' and count(parameter)=0]"
			[Register ("getContentIntent", "()Landroid/app/PendingIntent;", "GetGetContentIntentHandler")]
			get {
				const string __id = "getContentIntent.()Landroid/app/PendingIntent;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string Group {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getGroup' and count(parameter)=0]"
			[Register ("getGroup", "()Ljava/lang/String;", "GetGetGroupHandler")]
			get {
				const string __id = "getGroup.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string Key {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getKey' and count(parameter)=0]"
			[Register ("getKey", "()Ljava/lang/String;", "GetGetKeyHandler")]
			get {
				const string __id = "getKey.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string PackageName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getPackageName' and count(parameter)=0]"
			[Register ("getPackageName", "()Ljava/lang/String;", "GetGetPackageNameHandler")]
			get {
				const string __id = "getPackageName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string SortKey {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getSortKey' and count(parameter)=0]"
			[Register ("getSortKey", "()Ljava/lang/String;", "GetGetSortKeyHandler")]
			get {
				const string __id = "getSortKey.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string SourceName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getSourceName' and count(parameter)=0]"
			[Register ("getSourceName", "()Ljava/lang/String;", "GetGetSourceNameHandler")]
			get {
				const string __id = "getSourceName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string Text {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getText' and count(parameter)=0]"
			[Register ("getText", "()Ljava/lang/String;", "GetGetTextHandler")]
			get {
				const string __id = "getText.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/class[@name='TvRecommendation']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")]
			get {
				const string __id = "getTitle.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
