using System;
using System.Diagnostics;
using System.Threading.Tasks;
using AndroidHost;
using Xunit;

namespace Zenvimex.Tests.Host
{
    /// <summary>
    /// The host's own rules that the jobs' tests rest on, on its sample app: how tap finds a view,
    /// and when a wait ends.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void TapFindsAShownViewByIdNameOrTextAndNeverAHiddenOne()
        {
            using (var host = AndroidHost.Host.Start("sample"))
            {
                host.Do("type name Bob");
                Assert.Contains("#greeting TextView \"Hello, Bob\"", host.Do("tap greet"));
                Assert.Contains("#name EditText \"Grace\" focused", host.Do("tap Grace"));

                // "Secret" sits in a layout that is gone.
                Assert.Throws<CommandException>(() => host.Do("tap secret"));
                Assert.Throws<CommandException>(() => host.Do("tap Secret"));
                Assert.DoesNotContain("Secret", host.Screen);
            }
        }

        [Fact]
        public void WaitEndsOnceTheAppIsQuietButNotBeforeWhatIsDueSoon()
        {
            using (var host = AndroidHost.Host.Start("sample"))
            {
                // The start waited for the setup on its worker thread and for the server's answer.
                Assert.StartsWith("activity HomeView (HomeViewModel)", host.Screen);
                Assert.Contains("#server TextView \"Server: cache version 1\"", host.Screen);

                var soon = false;
                var later = false;
                var delayed = false;
                var handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
                handler.PostDelayed(() => soon = true, 300);
                handler.PostDelayed(() => later = true, 60000);
                handler.Post(async () =>
                {
                    await Task.Delay(600);
                    delayed = true;
                });
                var clock = Stopwatch.StartNew();
                host.Do("wait");
                Assert.True(soon);
                Assert.True(delayed);
                Assert.False(later);
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "waited " + clock.Elapsed);

                host.Do("advance 60");
                Assert.True(later);

                // A message that posts itself again (a player's position poll) does not hold a wait.
                var polls = 0;
                Action poll = null;
                poll = () =>
                {
                    polls++;
                    handler.PostDelayed(poll, 500);
                };
                handler.Post(poll);
                clock.Restart();
                host.Do("wait");
                Assert.InRange(polls, 1, 4);
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "waited " + clock.Elapsed);
                handler.RemoveCallbacks(poll);
            }
        }
    }
}
