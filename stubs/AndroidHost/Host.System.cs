// stubs/AndroidHost: the device's system parts that the app hears from: a second display (an HDMI
// screen) connected and disconnected, and the status bar's notifications, which the user opens.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Hardware.Display;

namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>display on|off: the second display is connected or disconnected.</summary>
        void Display(string state)
        {
            if (state != "on" && state != "off")
            {
                throw new CommandException("display on|off");
            }

            ((DisplayManager)Process.Application.GetSystemService(Context.DisplayService)).SetExternalDisplay(state == "on");
        }

        /// <summary>
        /// notification &lt;title|action&gt;: the user taps the status bar's notification with that
        /// title, or the button with that text of one; the system takes a tapped notification that
        /// cancels itself off the status bar.
        /// </summary>
        void OpenNotification(string target)
        {
            foreach (var pair in Notifications.Reverse())
            {
                var notification = pair.Value;
                var intent = notification.Title == target ? notification.ContentIntent : notification.Actions.FirstOrDefault(a => a.Title == target)?.ActionIntent;
                if (intent != null)
                {
                    intent.Send();
                    if (notification.AutoCancel)
                    {
                        var split = pair.Key.LastIndexOf('/');
                        NotificationManager.Cancel(pair.Key.Substring(0, split), int.Parse(pair.Key.Substring(split + 1)));
                    }

                    return;
                }
            }

            throw new CommandException("no notification or notification button \"" + target + "\"");
        }

        NotificationManager NotificationManager => (NotificationManager)Process.Application.GetSystemService(Context.NotificationService);

        IEnumerable<KeyValuePair<string, Notification>> Notifications => NotificationManager?.ActiveNotifications.OrderBy(p => p.Key) ?? Enumerable.Empty<KeyValuePair<string, Notification>>();

        /// <summary>The status bar's notifications, a line each: title, text and buttons.</summary>
        IEnumerable<string> NotificationLines => Notifications.Select(p => "notification " + Quote(p.Value.Title ?? string.Empty) + " " + Quote(p.Value.Text ?? string.Empty)
            + string.Concat(p.Value.Actions.Select(a => " [" + a.Title + "]")));
    }
}
