/*
 * Player surface: hooks for pre-roll, mid-roll and post-roll ad pods, ad player cleanup, content
 * pause, resume and stop, session end, async seek, stream opening, loading and loaded notices, and
 * the current playback time.
 */
using System.Threading.Tasks;
using System;

namespace Zenvimex.Core
{
    public interface IPlayerView
    {
        TimeSpan CurrentPlaybackTime { get; }
		void OnPreRoll(AdPod preRoll);
		void OnMidRoll(AdPod midRoll);
		void OnPostRoll(AdPod postRoll);
		bool IsPlayerShared();
		void CleanUpAdPlayer();
		void ResumeContent();
		void PauseContent();
        void Stop();
        void SessionEnd();
        Task SeekAsync(TimeSpan span);
		void OpenStream(StreamInfo streamInfo);
		void OnLoading();
		void OnLoaded();
    }
}
