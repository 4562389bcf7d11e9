// stubs/AndroidHost: the TV box's own parts around the Play app, as the host offers them: its
// package manager's other apps (a few installed at start; install and remove commands, which the
// system announces with PACKAGE_ADDED/PACKAGE_REMOVED), its system updater (an update that a
// command makes ready is announced with OTA_STATUS, again when the launcher asks for the status,
// and installs when the launcher applies it) and its screen (standby and wake).
using System;
using Android.Content;
using Android.Content.PM;

namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>The box's apps besides the app itself: package, label, version.</summary>
        static readonly (string Package, string Label, string Version)[] BoxApps =
        {
            ("dormeren.box.setup", "Box setup", "3.2.1"),
            ("com.android.vending", "App store", "30.1"),
            ("org.example.weather", "Weather", "2.4"),
            ("org.example.radio", "Radio", "1.7"),
        };

        const string OtaStatusAction = "dormeren.box.launcher.OTA_STATUS";
        const string OtaCheckAction = "dormeren.box.setup.OTA_SW";

        /// <summary>The status the updater gives for the update it holds ready; null when it holds none.</summary>
        string _updateStatus;

        /// <summary>A box: its apps and its updater, which hears the broadcasts that no app takes.</summary>
        void StartBox()
        {
            foreach (var app in BoxApps)
            {
                Install(app.Package, app.Label, app.Version);
            }

            Process.IntentUnanswered += (sender, intent) => Updater(intent);
        }

        void Install(string package, string label, string version)
        {
            Process.PackageManager.Install(new PackageInfo
            {
                PackageName = package,
                VersionName = version,
                ApplicationInfo = new ApplicationInfo { PackageName = package, Label = label },
            });
        }

        /// <summary>install &lt;package&gt; &lt;label&gt; or remove &lt;package&gt;, announced as the system does.</summary>
        void ChangePackage(bool install, string argument)
        {
            var parts = argument.Split(new[] { ' ' }, 2);
            if (install)
            {
                Install(parts[0], parts.Length > 1 ? parts[1] : parts[0], "1.0");
            }
            else if (!Process.PackageManager.Uninstall(parts[0]))
            {
                throw new CommandException("no package \"" + parts[0] + "\" is installed");
            }

            var intent = new Intent(install ? Intent.ActionPackageAdded : Intent.ActionPackageRemoved, Android.Net.Uri.Parse("package:" + parts[0]));
            _own.Add(intent);
            Process.SendBroadcast(intent);
        }

        /// <summary>update sw|fw [mandatory]: the updater has downloaded an update and says so.</summary>
        void ReadyUpdate(string argument)
        {
            var parts = argument.Split(' ');
            if ((parts[0] != "sw" && parts[0] != "fw") || (parts.Length > 1 && parts[1] != "mandatory"))
            {
                throw new CommandException("update sw|fw [mandatory]");
            }

            _updateStatus = parts[0].ToUpperInvariant() + (parts.Length > 1 ? "_MANDATORY" : string.Empty) + "_DOWNLOAD_COMPLETE";
            AnnounceUpdate();
        }

        void AnnounceUpdate()
        {
            var intent = new Intent(OtaStatusAction).PutExtra("status", _updateStatus);
            _own.Add(intent);
            Process.SendBroadcast(intent);
        }

        /// <summary>The updater's side of the launcher's broadcasts: a status check, or applying the update it holds.</summary>
        void Updater(Intent intent)
        {
            if (intent.Action == OtaCheckAction && _updateStatus != null)
            {
                AnnounceUpdate();
            }
            else if (intent.Action != null && intent.Action.StartsWith("dormeren.box.setup.OTA_", StringComparison.Ordinal)
                && intent.Action.EndsWith("_APPLY", StringComparison.Ordinal) && _updateStatus != null)
            {
                // The box installs it (the screen shows the apply among what went to other apps).
                _updateStatus = null;
            }
        }

        /// <summary>standby or wake: the screen goes off (the app to the background) or on again.</summary>
        void Standby(bool off)
        {
            var intent = new Intent(off ? Intent.ActionScreenOff : Intent.ActionScreenOn);
            _own.Add(intent);
            if (off)
            {
                Process.SendBroadcast(intent);
                Process.RunPending();
                Process.MoveToBackground();
            }
            else
            {
                Process.SendBroadcast(intent);
                Process.MoveToForeground();
            }
        }
    }
}
