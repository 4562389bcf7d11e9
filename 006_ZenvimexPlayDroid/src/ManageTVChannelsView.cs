/*
 * An activity for managing TV channels. It shows a vertical carousel list with extra spacing below
 * it. While started, it registers itself with the presenter as the host for PromptViewModel, so
 * those views are shown on it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid;
using Cirrious.MvvmCross.Droid.FullFragging.Views;
using Cirrious.MvvmCross.Droid.Views;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView.Views;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Phoenix.Framework;
using Phoenix.Platform.Droid;
using Guid = System.Guid;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// ConfigurationChanges lists the changes this activity handles itself instead of being
    /// recreated for them. Behind takes the orientation of the activity beneath it in the stack.
    /// </summary>
    [Activity(
    Icon = "@mipmap/icon",
    Theme = "@style/MainTheme",
    Name = "zenvimex.play.droid.ManageTVChannelsView",
    ConfigurationChanges = (global::Android.Content.PM.ConfigChanges.Mcc | global::Android.Content.PM.ConfigChanges.Mnc | global::Android.Content.PM.ConfigChanges.Locale | global::Android.Content.PM.ConfigChanges.Touchscreen | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Navigation | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.SmallestScreenSize | global::Android.Content.PM.ConfigChanges.FontScale),
    MainLauncher = false,
    ScreenOrientation = ScreenOrientation.Behind,
    HardwareAccelerated = true)]
  
    public class ManageTVChannelsView : BaseActivity<ManageTVChannelsViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.activity_manage_tv_channels);

            var list = FindViewById<VerticalCarouselGridView>(Resource.Id.ManageChannelsList);

            var verticalBottomOffset = Resources.GetDimensionPixelSize(Resource.Dimension.recyclerViewBottomOffset);
            // The spacer receives the bottom offset dimension as its second argument, with every
            // other value set to zero.
            list.AddItemDecoration(new VerticalCarouselItemSpacer(0, verticalBottomOffset, 0, 0, 0));
        }

        /// <summary>
        /// The cast expects the registered presenter to be a PhxAndroidPresenter and throws
        /// InvalidCastException otherwise. OnStop undoes the registration, so the two calls pair up
        /// across start and stop.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            ((PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>()).RegisterViewModelAtHost<PromptViewModel>(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
            ((PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>()).UnRegisterViewModelAtHost<PromptViewModel>(this);
        }
    }
 }
