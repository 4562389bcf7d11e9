using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Android.Tvrecommendations {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']"
	/// <summary>
	/// The callbacks through which the recommendations service tells a client of the recommendations
	/// it adds, updates and removes, of batches of them, and of its own status.
	/// </summary>
	[Register ("com/google/android/tvrecommendations/IRecommendationsClient", "", "Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker")]
	public partial interface IRecommendationsClient : global::Android.OS.IInterface {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onAddRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[Register ("onAddRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnAddRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnAddRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onClearRecommendations' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onClearRecommendations", "(I)V", "GetOnClearRecommendations_IHandler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnClearRecommendations (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onRecommendationBatchEnd' and count(parameter)=0]"
		[Register ("onRecommendationBatchEnd", "()V", "GetOnRecommendationBatchEndHandler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnRecommendationBatchEnd ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onRecommendationBatchStart' and count(parameter)=0]"
		[Register ("onRecommendationBatchStart", "()V", "GetOnRecommendationBatchStartHandler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnRecommendationBatchStart ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onRemoveRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[Register ("onRemoveRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnRemoveRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnRemoveRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onServiceStatusChanged' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onServiceStatusChanged", "(Z)V", "GetOnServiceStatusChanged_ZHandler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnServiceStatusChanged (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.tvrecommendations']/interface[@name='IRecommendationsClient']/method[@name='onUpdateRecommendation' and count(parameter)=1 and parameter[1][@type='com.google.android.tvrecommendations.TvRecommendation']]"
		[Register ("onUpdateRecommendation", "(Lcom/google/android/tvrecommendations/TvRecommendation;)V", "GetOnUpdateRecommendation_Lcom_google_android_tvrecommendations_TvRecommendation_Handler:Com.Google.Android.Tvrecommendations.IRecommendationsClientInvoker, Com")]
		void OnUpdateRecommendation (global::Com.Google.Android.Tvrecommendations.TvRecommendation p0);
	}
}
