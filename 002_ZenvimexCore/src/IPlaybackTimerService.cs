/*
 * Playback timer that reports its changes through INotifyPropertyChanged and receives app
 * lifecycle callbacks. Start, stop, restart, unlock and the resume check are async; Suspend and
 * Resume are synchronous, with IsSuspended and TimeRemainingInMinutesAtSuspendTime beside them.
 * Time left is given as a TimeSpan, as whole minutes and as a float percentage.
 * EnableGracePeriodIfRequired takes the time left in the player, and DisableGracePeriod turns the
 * grace period off.
 */
using Phoenix.Core;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
	public interface IPlaybackTimerService : INotifyPropertyChanged, IApplicationLifecycleCallbacks
	{
		int GracePeriodInMinutes { get; }
		bool IsGracePeriodEnabled { get; }
		bool IsTimerRunning { get; }
        bool IsTimesUp { get; }
        bool IsSuspended { get; }
        int TimeRemainingInMinutesAtSuspendTime { get; }
		AssetBase CurrentlyPlayingAsset { get; set; }
		void Suspend();
		void Resume();
		TimeSpan TimeRemaining { get; }
		DateTimeOffset TimerStartTimeUtc { get; }
		int TimeRemainingInMinutes { get; }
        int TimerDurationInMinutes { get; set; }
        float TimeRemainingAsPercentage { get; }
		Task StartTimer();
		Task StopTimer();
		Task RestartTimer();
		void EnableGracePeriodIfRequired(TimeSpan timeLeftInPlayer);
		Task DisableGracePeriod();
		Task CheckForAndResumeTimer();
		Task PerformUnlock();
	}
}
