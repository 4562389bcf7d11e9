using System.Linq;
using System.Threading;
using Android.Content.PM;
using Android.Views;
using Com.Google.Android.Exoplayer2;
using Xunit;

namespace Zenvimex.Tests.Go
{
    /// <summary>The Go app's live TV through the host, against the server stand-in.</summary>
    public class GoLiveJobTests
    {
        [Fact]
        public void AChannelOutsideThePackageIsRefusedAnotherPlaysAndTurningThePhoneShowsItFullScreen()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                host.Do("tap MarketingLoginButton");
                host.Do("type UsernameEdit carl");
                host.Do("type PasswordEdit meadowlark3");
                host.Do("tap LoginButton");
                Thread.Sleep(1000);
                host.Do("tap drawerButton");
                host.Do("tap Live TV");

                // carl's package has no Zen Sport: the server refuses its stream. The refused
                // player stays with its screen, so the next channel opens the live screen anew.
                var refused = host.Do("tap Zen Sport");
                Assert.Contains("#MessageText TextView \"This programme is not in your package.\"", refused);
                Assert.Contains("#ErrorText TextView \"PS403\"", refused);
                host.Do("tap OK");

                host.Do("tap Zen Drama");
                var playing = host.Do("wait");
                Assert.StartsWith("activity MainView (MainViewModel)\r\nfragment LiveView (LiveViewModel)\r\n  fragment MELVOTRAExoPlayer".Replace("\r\n", System.Environment.NewLine), playing);
                Assert.Contains("#ProgrammeTitle TextView \"Zen Drama\" selected", playing);
                host.Do("advance 1");
                var player = ExoPlayerHost.Players.Single();
                Assert.Equal(Player.StateReady, player.PlaybackState);
                Assert.True(player.PlayWhenReady);
                Assert.Contains("/stream/7003/", player.MediaSource.Uri.ToString());

                // Turned to landscape, the player fills the screen: no action bar, the player in
                // the window's content, the activity in landscape; turned back, it returns.
                var full = host.Do("rotate");
                var main = host.Process.TopActivity;
                Assert.DoesNotContain("#drawerButton", full);
                Assert.Equal(ScreenOrientation.SensorLandscape, main.RequestedOrientation);
                Assert.Equal(Android.Resource.Id.Content, ((View)player.VideoView.Parent.Parent.Parent).Id);

                Thread.Sleep(1000);
                var windowed = host.Do("rotate");
                Assert.Contains("#drawerButton", windowed);
                Assert.Equal(ScreenOrientation.Portrait, main.RequestedOrientation);
            }
        }
    }
}
