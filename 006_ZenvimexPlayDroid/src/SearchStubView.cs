/*
 * Catches the ASSIST intent and closes at once. The transparent theme keeps the window from
 * showing. OverridePendingTransition(0, 0) is called both before creation and after Finish, so
 * neither the opening nor the closing animation plays.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Net;

using Square.Picasso;
using Phoenix.Framework;
using Android.Util;
using Android.Media;
using System.Diagnostics;
using Android.Text;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView.Views;
using Android.Content.Res;
using Java.IO;
using Phoenix.Core;
using Zenvimex.Play.Core;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    [Activity(Icon = "@mipmap/icon", Theme = "@style/Theme.Transparent", Label="StubView", Name = "foxtelnow.box.launcher.StubView", MainLauncher=false, Exported = true, ClearTaskOnLaunch=true, LaunchMode=LaunchMode.SingleTop)]

    [IntentFilter(new[] { "android.intent.action.ASSIST" },
              Categories = new[] { "android.intent.category.DEFAULT" }, Priority=2)]
    
    public class SearchStubView : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            OverridePendingTransition(0, 0);
            base.OnCreate(savedInstanceState);
            Finish();
            OverridePendingTransition(0, 0);
        }
    }
}
