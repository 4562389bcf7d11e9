// Stand-in for Google Play services Cast's remote media client
// (Android.Gms.Cast.Framework.Media.RemoteMediaClient) and the pending results of its requests
// (Android.Gms.Common.Apis: PendingResult, IResultCallback, Statuses). The client loads media on its
// session's receiver and keeps the last status the receiver reported; statuses, callbacks and results
// arrive on the main queue, a result after the statuses that its request caused.
using System.Collections.Generic;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Cast.Framework.Media
{
    public sealed partial class RemoteMediaClient : Java.Lang.Object
    {
        readonly CastReceiver _receiver;
        readonly Handler _handler = new Handler(Looper.MainLooper);
        readonly List<Callback> _callbacks = new List<Callback>();

        internal RemoteMediaClient(CastReceiver receiver)
        {
            _receiver = receiver;
            _receiver.StatusChanged += ReceiverStatusChanged;
        }

        /// <summary>
        /// The receiver's last reported status; null until it has reported one.
        /// </summary>
        public MediaStatus MediaStatus { get; private set; }

        /// <summary>
        /// Loads the media on the receiver, from playPosition (in milliseconds).
        /// </summary>
        public PendingResult Load(MediaInfo mediaInfo, bool autoplay, long playPosition)
        {
            var result = new PendingResult();
            _receiver.Load(mediaInfo, autoplay, playPosition);
            _handler.Post(() => result.SetResult(new Statuses(CommonStatusCodes.Success)));
            return result;
        }

        public void RegisterCallback(Callback callback)
        {
            if (!_callbacks.Contains(callback))
            {
                _callbacks.Add(callback);
            }
        }

        public void UnregisterCallback(Callback callback) => _callbacks.Remove(callback);

        internal void Detach() => _receiver.StatusChanged -= ReceiverStatusChanged;

        void ReceiverStatusChanged(object sender, MediaStatus status)
        {
            _handler.Post(() =>
            {
                MediaStatus = status;
                foreach (var callback in _callbacks.ToArray())
                {
                    callback.OnStatusUpdated();
                }
            });
        }

        public abstract partial class Callback : Java.Lang.Object
        {
            public virtual void OnStatusUpdated()
            {
            }
        }
    }
}

namespace Android.Gms.Common.Apis
{
    public partial interface IResultCallback : IJavaObject
    {
        void OnResult(Java.Lang.Object result);
    }

    public static partial class CommonStatusCodes
    {
        public const int Success = 0;
    }

    /// <summary>
    /// The result of a request, which its callback is given once it has come.
    /// </summary>
    public sealed partial class PendingResult : Java.Lang.Object
    {
        Java.Lang.Object _result;
        IResultCallback _callback;

        internal PendingResult()
        {
        }

        public void SetResultCallback(IResultCallback callback)
        {
            _callback = callback;
            if (_result != null)
            {
                callback.OnResult(_result);
            }
        }

        internal void SetResult(Java.Lang.Object result)
        {
            _result = result;
            _callback?.OnResult(result);
        }
    }

    public sealed partial class Statuses : Java.Lang.Object
    {
        public Statuses(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
