/*
 * Builds the version string the app reports: the installed package's version name from the package
 * manager, with the platform properties' RssStatus appended. Each read also stores the result on
 * the base property.
 */
using System;
using MvvmCross.Platform;
using Phoenix.Core;
using MvvmCross.Core.Views;
using Android.Content.PM;

namespace Zenvimex.Go.Core.Droid
{
	public class DroidApplicationProperties : BaseApplicationProperties
	{
		public override string Version
		{
			get
			{
				var context = Android.App.Application.Context;
				string version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

				base.Version = version + Mvx.Resolve<IPlatformProperties>().RssStatus;

				return base.Version;
			}
		}
	}
}
