using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']"
	/// <summary>
	/// The recommendations service as its clients call it: registering for recommendations, images,
	/// the user's actions on them, and the packages whose recommendations are shown or blocked.
	/// </summary>
	[Register ("com/google/android/tvrecommendations/IRecommendationsService", "", "Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker")]
	public partial interface IRecommendationsService : global::Android.OS.IInterface {

		int ApiVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='getApiVersion' and count(parameter)=0]"
			[Register ("getApiVersion", "()I", "GetGetApiVersionHandler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='dismissRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("dismissRecommendation", "(Ljava/lang/String;)V", "GetDismissRecommendation_Ljava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void DismissRecommendation (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='getBlacklistedPackages' and count(parameter)=0]"
		[Register ("getBlacklistedPackages", "()[Ljava/lang/String;", "GetGetBlacklistedPackagesHandler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		string[] GetBlacklistedPackages ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='getImageForRecommendation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getImageForRecommendation", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGetImageForRecommendation_Ljava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		global::Android.Graphics.Bitmap GetImageForRecommendation (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='getRecommendationsPackages' and count(parameter)=0]"
		[Register ("getRecommendationsPackages", "()[Ljava/lang/String;", "GetGetRecommendationsPackagesHandler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		string[] GetRecommendationsPackages ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='onActionOpenLaunchPoint' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionOpenLaunchPoint", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenLaunchPoint_Ljava_lang_String_Ljava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void OnActionOpenLaunchPoint (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='onActionOpenRecommendation' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionOpenRecommendation", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionOpenRecommendation_Ljava_lang_String_Ljava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void OnActionOpenRecommendation (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='onActionRecommendationImpression' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onActionRecommendationImpression", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnActionRecommendationImpression_Ljava_lang_String_Ljava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void OnActionRecommendationImpression (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='registerPartnerRowClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
		[Register ("registerPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void RegisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='registerRecommendationsClient' and count(parameter)=2 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient'] and parameter[2][@type='int']]"
		[Register ("registerRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;I)V", "GetRegisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_IHandler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void RegisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='setBlacklistedPackages' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("setBlacklistedPackages", "([Ljava/lang/String;)V", "GetSetBlacklistedPackages_arrayLjava_lang_String_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void SetBlacklistedPackages (string[] p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='unregisterPartnerRowClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
		[Register ("unregisterPartnerRowClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterPartnerRowClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void UnregisterPartnerRowClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsService']/method[@name='unregisterRecommendationsClient' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.IRecommendationsClient']]"
		[Register ("unregisterRecommendationsClient", "(Lcom/google/android/tvrecommendations/IRecommendationsClient;)V", "GetUnregisterRecommendationsClient_Lcom_google_android_tvrecommendations_IRecommendationsClient_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsServiceInvoker, Com")]
		void UnregisterRecommendationsClient (global::Com.Google.Android.Tvrecommendations.IRecommendationsClient p0);
	}
}
