/*
 * Resolves Java class names in one package to managed types when they are needed. RegisterPackages
 * gives TypeManager the package prefix and a lookup delegate. The first time the delegate runs it
 * builds a mapping table, and it answers every call by searching that table.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {
		/// <summary>
		/// Stays null until the first lookup fills it.
		/// </summary>
		static string[] package_com_google_android_tvrecommendations_mappings;

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{
							"com/google/android/tvrecommendations",
					},
					new Converter <string, Type>[]{
							lookup_com_google_android_tvrecommendations_package,
					}
			);
		}

		/// <summary>
		/// Returns null when javaType has no entry; otherwise it passes the mapped name to
		/// Type.GetType.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			var t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			return Type.GetType (t);
		}

		static Type lookup_com_google_android_tvrecommendations_package (string klass)
		{
			// Each entry holds a Java name and a managed type name, separated by a colon.
			if (package_com_google_android_tvrecommendations_mappings == null) {
				package_com_google_android_tvrecommendations_mappings = new string[]{
					"com/google/android/tvrecommendations/IRecommendationsClient$Stub:Com.Google.Android.Tvrecommendations.RecommendationsClientStub",
					"com/google/android/tvrecommendations/IRecommendationsClient$Stub$Proxy:Com.Google.Android.Tvrecommendations.RecommendationsClientStub/Proxy",
					"com/google/android/tvrecommendations/IRecommendationsService$Stub:Com.Google.Android.Tvrecommendations.RecommendationsServiceStub",
					"com/google/android/tvrecommendations/IRecommendationsService$Stub$Proxy:Com.Google.Android.Tvrecommendations.RecommendationsServiceStub/Proxy",
				};
			}
			return Lookup (package_com_google_android_tvrecommendations_mappings, klass);
		}
	}
}
