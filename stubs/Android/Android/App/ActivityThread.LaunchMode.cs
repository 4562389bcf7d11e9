// Stand-in only: the launch mode that the app's AndroidManifest.xml gives an activity declared there
// without an [Activity] attribute (a home launcher's singleTask), as Android reads it.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        LaunchMode ManifestLaunchMode(Type activity)
        {
            var manifest = _app?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("AndroidManifest.xml", StringComparison.Ordinal));
            if (manifest == null)
            {
                return LaunchMode.Multiple;
            }

            XNamespace android = Resources.AndroidNamespace;
            var name = ComponentTypes.JavaName(activity);
            var declared = XDocument.Load(_app.GetManifestResourceStream(manifest)).Descendants("activity")
                .FirstOrDefault(a => string.Equals((string)a.Attribute(android + "name"), name, StringComparison.OrdinalIgnoreCase));
            switch ((string)declared?.Attribute(android + "launchMode"))
            {
                case "singleTop": return LaunchMode.SingleTop;
                case "singleTask": return LaunchMode.SingleTask;
                case "singleInstance": return LaunchMode.SingleInstance;
                default: return LaunchMode.Multiple;
            }
        }
    }
}
