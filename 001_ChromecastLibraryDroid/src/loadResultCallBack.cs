using System;
using System.Threading.Tasks;
using Android.Gms.Cast;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Java.Interop;
using Java.Lang;

namespace ChromecastLibrary.Droid
{

    class loadResultCallBack: Java.Lang.Object, IResultCallback
    {
        //Used to check if media is playing.
        private TaskCompletionSource<bool> _loadSuccessTaskCompletionSource;

        //Used to validate that we are getting the current session. 
        private CastSession _currentSession;

        public loadResultCallBack(CastSession session)
        {
            _currentSession = session;
            _loadSuccessTaskCompletionSource = new TaskCompletionSource<bool>();

        }
        public void OnResult(Java.Lang.Object result)
        {
            // If the session, client or status is missing, the task completes with false.
            if (_currentSession != null && _currentSession.RemoteMediaClient != null && _currentSession.RemoteMediaClient.MediaStatus != null)
            {
                // Only the playing state counts as success; paused or buffering yields false.
                bool isPlaying = (_currentSession.RemoteMediaClient.MediaStatus.PlayerState == MediaStatus.PlayerStatePlaying);
                // TrySetResult ignores later results, so only the first completed call decides the
                // outcome.
                _loadSuccessTaskCompletionSource.TrySetResult(isPlaying);
                return;
            }
            _loadSuccessTaskCompletionSource.TrySetResult(false);
            return;
        }


        public async Task<bool> LoadComplete()
        {
            return await _loadSuccessTaskCompletionSource.Task;
        }
    }
}
