// Stand-in for Google Play services Cast's options (Android.Gms.Cast.Framework: IOptionsProvider,
// SessionProvider, CastOptions; Android.Gms.Cast.Framework.Media: CastMediaOptions,
// NotificationOptions): values that an app's options provider builds.
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Cast.Framework.Media;
using Android.Runtime;

namespace Android.Gms.Cast.Framework
{
    public partial interface IOptionsProvider : IJavaObject
    {
        CastOptions GetCastOptions(Context context);

        IList<SessionProvider> GetAdditionalSessionProviders(Context context);
    }

    public abstract partial class SessionProvider : Java.Lang.Object
    {
    }

    public sealed partial class CastOptions : Java.Lang.Object
    {
        public string ReceiverApplicationId { get; private set; }

        public CastMediaOptions CastMediaOptions { get; private set; }

        public bool EnableReconnectionService { get; private set; }

        public bool StopReceiverApplicationWhenEndingSession { get; private set; }

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly CastOptions _options = new CastOptions();

            public Builder SetReceiverApplicationId(string applicationId)
            {
                _options.ReceiverApplicationId = applicationId;
                return this;
            }

            public Builder SetCastMediaOptions(CastMediaOptions mediaOptions)
            {
                _options.CastMediaOptions = mediaOptions;
                return this;
            }

            public Builder SetEnableReconnectionService(bool enabled)
            {
                _options.EnableReconnectionService = enabled;
                return this;
            }

            public Builder SetStopReceiverApplicationWhenEndingSession(bool stop)
            {
                _options.StopReceiverApplicationWhenEndingSession = stop;
                return this;
            }

            /// <summary>
            /// Build returns the builder's one instance rather than a new CastOptions, as the Cast
            /// library's builder does. So every Build gives the same object, and a setter called
            /// afterwards changes options already built.
            /// </summary>
            public CastOptions Build() => _options;
        }
    }
}

namespace Android.Gms.Cast.Framework.Media
{
    public sealed partial class CastMediaOptions : Java.Lang.Object
    {
        public NotificationOptions NotificationOptions { get; private set; }

        public string ExpandedControllerActivityClassName { get; private set; }

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly CastMediaOptions _options = new CastMediaOptions();

            public Builder SetNotificationOptions(NotificationOptions notificationOptions)
            {
                _options.NotificationOptions = notificationOptions;
                return this;
            }

            public Builder SetExpandedControllerActivityClassName(string className)
            {
                _options.ExpandedControllerActivityClassName = className;
                return this;
            }

            /// <summary>
            /// As above, Build returns the builder's own instance, not a new copy.
            /// </summary>
            public CastMediaOptions Build() => _options;
        }
    }

    public sealed partial class NotificationOptions : Java.Lang.Object
    {
        public string TargetActivityClassName { get; private set; }

        public int StopLiveStreamDrawableResId { get; private set; }

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly NotificationOptions _options = new NotificationOptions();

            public Builder SetTargetActivityClassName(string className)
            {
                _options.TargetActivityClassName = className;
                return this;
            }

            public Builder SetStopLiveStreamDrawableResId(int resId)
            {
                _options.StopLiveStreamDrawableResId = resId;
                return this;
            }

            /// <summary>
            /// Likewise, Build returns the builder's own instance.
            /// </summary>
            public NotificationOptions Build() => _options;
        }
    }
}
