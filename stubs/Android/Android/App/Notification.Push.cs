// Stand-in for Xamarin.Android's notifications (Android.App.Notification, Notification.Builder,
// NotificationManager): the status bar's notifications as the app posts them, by tag and id. The
// host makes the manager available as the "notification" system service and acts as the user by
// sending a notification's content intent or one of its actions' intents.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public partial class Notification : Java.Lang.Object
    {
        public string Title { get; private set; }

        public string Text { get; private set; }

        public Bundle Extras { get; private set; } = new Bundle();

        public PendingIntent ContentIntent { get; private set; }

        public bool AutoCancel { get; private set; }

        public IList<Action> Actions { get; } = new List<Action>();

        public partial class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Title = title;
                ActionIntent = intent;
            }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) => Step(n => n.Title = title);

            public Builder SetContentText(string text) => Step(n => n.Text = text);

            public Builder SetContentIntent(PendingIntent intent) => Step(n => n.ContentIntent = intent);

            public Builder SetAutoCancel(bool autoCancel) => Step(n => n.AutoCancel = autoCancel);

            public Builder SetExtras(Bundle extras) => Step(n => n.Extras = new Bundle(extras));

            public Builder AddAction(int icon, string title, PendingIntent intent) => Step(n => n.Actions.Add(new Action(icon, title, intent)));

            public Notification Build() => _notification;

            Builder Step(System.Action<Notification> step)
            {
                step(_notification);
                return this;
            }
        }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, Notification> _active = new Dictionary<string, Notification>();

        /// <summary>The notifications in the status bar, by "tag/id" (stand-in only: the host's side).</summary>
        public IReadOnlyDictionary<string, Notification> ActiveNotifications
        {
            get
            {
                lock (_active)
                {
                    return _active.ToDictionary(p => p.Key, p => p.Value);
                }
            }
        }

        public void Notify(string tag, int id, Notification notification)
        {
            lock (_active)
            {
                _active[Key(tag, id)] = notification;
            }
        }

        public void Cancel(string tag, int id)
        {
            lock (_active)
            {
                _active.Remove(Key(tag, id));
            }
        }

        static string Key(string tag, int id) => (tag ?? string.Empty) + "/" + id;
    }
}
