// Stand-in for Xamarin.Android (Android.Media.AudioManager): the music stream's volume, from 0 to
// its maximum of 15 (half way at first).
using System;

namespace Android.Media
{
    [Flags]
    public enum VolumeNotificationFlags
    {
        ShowUi = 1,
        RemoveSoundAndVibrate = 8,
    }

    public partial class AudioManager
    {
        const int MaxMusicVolume = 15;
        int _musicVolume = MaxMusicVolume / 2;

        public int GetStreamMaxVolume(Stream streamType) => MaxMusicVolume;

        public int GetStreamVolume(Stream streamType) => _musicVolume;

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags)
        {
            _musicVolume = Math.Max(0, Math.Min(MaxMusicVolume, index));
        }
    }
}
