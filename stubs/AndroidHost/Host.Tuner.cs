// stubs/AndroidHost: the TV's tuner and TV provider (TvTuner) on a TV device.
namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>The TV's tuner on a TV device (null on a phone).</summary>
        public TvTuner Tuner { get; private set; }

        void InstallTuner()
        {
            Tuner = new TvTuner(Process);
            Process.AddContentProvider(Android.Media.TV.TvContract.Authority, Tuner.Query);
            Process.IntentUnanswered += Tuner.OnBroadcast;
            Android.Media.TV.TvView.TvInput = Tuner.OnTune;
        }
    }
}
