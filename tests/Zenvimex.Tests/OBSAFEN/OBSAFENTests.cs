/*
 * Tests the cuepoint manager, the stream position manager, the seek state machine and the async
 * lock, each through its public calls only. The cuepoint tests register ad spans and plain
 * cuepoints, feed player positions, and record every CuepointStateChanged event in order, then
 * read the states and pod bounds from those events. The position test subscribes the position
 * manager to the cuepoint manager's event, so one position change updates both the current ad and
 * the ad and content positions. The seek tests check that SeekEnded is raised once per seek, on
 * another thread, and the lock test checks that it has one holder at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OBSAFEN.Core;
using Xunit;

namespace Zenvimex.Tests.OBSAFEN
{
    public class CuepointManagerTests
    {
        /// <summary>
        /// Builds an AD span from seconds; a negative start with a zero end is an ad counted back
        /// from the end of the stream, as the last cuepoint test shows.
        /// </summary>
        static MELVOTRATimeSpan Ad(double start, double end) =>
            new MELVOTRATimeSpan(MELVOTRACuepointId.AD, TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));

        /// <summary>
        /// The handler is attached before RegisterCuepoints so that no event can be missed; the
        /// list keeps every event in order, and tests read the last one for the newest state.
        /// </summary>
        static (MELVOTRACuepointManager, List<MELVOTRACuepointStateChangedArgs>) Manager(params MELVOTRACuePoint[] cuepoints)
        {
            var manager = new MELVOTRACuepointManager(null);
            var events = new List<MELVOTRACuepointStateChangedArgs>();
            manager.CuepointStateChanged += (s, e) => events.Add(e);
            manager.RegisterCuepoints(cuepoints.ToList());
            return (manager, events);
        }

        [Fact]
        public void OverlappingAdsFormOnePodWhoseStateFollowsThePosition()
        {
            // The ads 10–40 and 30–70 overlap, so the manager reports them as one pod running to
            // 70 rather than as two cuepoints.
            var (manager, events) = Manager(Ad(10, 40), Ad(30, 70));
            var states = new List<OBSAFENCuepointState>();
            // Positions 15 and 20 fall inside the pod, and 75 and 80 fall past its end at 70, so
            // the expected states are STARTING, CURRENT, ENDING, INACTIVE in that order.
            foreach (var seconds in new[] { 15, 20, 75, 80 })
            {
                manager.OnPlayerPositionChanged(TimeSpan.FromSeconds(seconds));
                // Single plus IsType proves that each event lists the merged pod alone, never the
                // two ads it was built from.
                var pod = Assert.IsType<MELVOTRAAdPod>(Assert.Single(events.Last().Cuepoints));
                Assert.Equal(TimeSpan.FromSeconds(70), pod.EndTime);
                states.Add(pod.State);
            }

            Assert.Equal(new[] { OBSAFENCuepointState.STARTING, OBSAFENCuepointState.CURRENT, OBSAFENCuepointState.ENDING, OBSAFENCuepointState.INACTIVE }, states);
        }

        [Fact]
        public void APositionBeforeTheFirstAdRaisesNothing()
        {
            // Position 5 comes before both the ad at 10 and the plain cuepoint at 100, so no state
            // changes and the event list stays empty.
            var (manager, events) = Manager(Ad(10, 40), new MELVOTRACuePoint(MELVOTRACuepointId.NONE, TimeSpan.FromSeconds(100)));
            manager.OnPlayerPositionChanged(TimeSpan.FromSeconds(5));
            Assert.Empty(events);
        }

        [Fact]
        public void APlainCuepointIsActiveOnlyWithinItsWindow()
        {
            var (manager, events) = Manager(new MELVOTRACuePoint(MELVOTRACuepointId.NONE, TimeSpan.FromSeconds(100)));
            // 200 ms before the cuepoint at 100 s already reads STARTING, and 201 ms after it
            // reads INACTIVE.
            manager.OnPlayerPositionChanged(TimeSpan.FromMilliseconds(99800));
            Assert.Equal(OBSAFENCuepointState.STARTING, events.Last().Cuepoints[0].State);
            manager.OnPlayerPositionChanged(TimeSpan.FromMilliseconds(100201));
            Assert.Equal(OBSAFENCuepointState.INACTIVE, events.Last().Cuepoints[0].State);
        }

        [Fact]
        public void APendingSeekOverSeveralPodsLeavesTheRegisteredStates()
        {
            // Touching ads join the same way overlapping ones do, so these four ads come back as
            // two entries: 10–70 and 300–360.
            var (manager, events) = Manager(Ad(10, 40), Ad(40, 70), Ad(300, 330), Ad(330, 360));

            // The pending call reports the pod that would hold 310 as STARTING with AdPending set,
            // and reports the other pod as INACTIVE.
            manager.UpdateCuepointPendingAtPosition(TimeSpan.FromSeconds(310));
            var pending = events.Single();
            Assert.True(pending.AdPending);
            Assert.Equal(2, pending.Cuepoints.Count);
            Assert.Equal(OBSAFENCuepointState.INACTIVE, pending.Cuepoints[0].State);
            Assert.Equal(OBSAFENCuepointState.STARTING, pending.Cuepoints[1].State);

            // The registered pod was still inactive, so reaching the position starts it again.
            manager.OnPlayerPositionChanged(TimeSpan.FromSeconds(310));
            // Only OnPlayerPositionChanged moves the stored state, so reaching 310 reports
            // STARTING again, this time without AdPending.
            Assert.False(events.Last().AdPending);
            Assert.Equal(OBSAFENCuepointState.STARTING, events.Last().Cuepoints[1].State);
        }

        [Fact]
        public void AnAdCountedBackFromTheEndWaitsForTheDuration()
        {
            // Without a duration the span counted back from the end cannot be placed, so position
            // 590 raises nothing.
            var (manager, events) = Manager(Ad(-30, 0));
            manager.OnPlayerPositionChanged(TimeSpan.FromSeconds(590));
            Assert.Empty(events);

            // With a duration of 600, the span becomes the last 30 seconds (570–600), which holds
            // 590.
            manager.PlayerDuration = TimeSpan.FromSeconds(600);
            manager.OnPlayerPositionChanged(TimeSpan.FromSeconds(590));
            Assert.Equal(OBSAFENCuepointState.STARTING, events.Single().Cuepoints[0].State);
        }
    }

    public class StreamPositionManagerTests
    {
        [Fact]
        public void ContentPositionAndDurationLeaveTheAdsOut()
        {
            // The ads take 30 + 30 + 30 = 90 seconds, and the end-counted ad becomes 600–630, so
            // the content lasts 630 − 90 = 540 seconds.
            var duration = TimeSpan.FromSeconds(630);
            var cuepoints = new List<MELVOTRACuePoint>
            {
                new MELVOTRATimeSpan(MELVOTRACuepointId.AD, TimeSpan.FromSeconds(100), TimeSpan.FromSeconds(130)),
                new MELVOTRATimeSpan(MELVOTRACuepointId.AD, TimeSpan.FromSeconds(300), TimeSpan.FromSeconds(330)),
                new MELVOTRATimeSpan(MELVOTRACuepointId.AD, TimeSpan.FromSeconds(-30), TimeSpan.Zero),
            };
            // The duration is set when the manager is built, before any position is fed, so the
            // end-counted ad can be placed on the first change.
            var cuepointManager = new MELVOTRACuepointManager(null) { PlayerDuration = duration };
            var positions = new MELVOTRAStreamPositionManager(null, new MELVOTRAAdStreamPositionConverter());
            // The position manager learns which ad is current only through this event; it never
            // queries the cuepoint manager itself.
            cuepointManager.CuepointStateChanged += positions.HandleCuepointStateChanged;
            cuepointManager.RegisterCuepoints(cuepoints);
            positions.Configure(cuepoints);
            Assert.Equal(TimeSpan.Zero, positions.ContentPosition);
            positions.PlayerDuration = duration;

            // Content positions past ads counted from the start are the playback test's; here the
            // position within an ad, and an ad counted back from the end.
            Assert.Equal(TimeSpan.FromSeconds(540), positions.ContentDuration);
            // 310 lies inside the ad at 300–330, which makes that ad current; at player position
            // 315 the ad position is 315 − 300 = 15, and the content position holds at the ad's
            // start less the 30 s ad before it, 300 − 30 = 270.
            cuepointManager.OnPlayerPositionChanged(TimeSpan.FromSeconds(310));
            positions.PlayerPosition = TimeSpan.FromSeconds(315);
            Assert.Equal(TimeSpan.FromSeconds(15), positions.AdPosition);
            Assert.Equal(TimeSpan.FromSeconds(270), positions.ContentPosition);

            // At 335 no ad is current, so the ad position drops to zero even though PlayerPosition
            // was not updated.
            cuepointManager.OnPlayerPositionChanged(TimeSpan.FromSeconds(335));
            Assert.Equal(TimeSpan.Zero, positions.AdPosition);

            // 610 lies in the end ad at 600–630, giving an ad position of 610 − 600 = 10; the
            // content position is 600 − 60 = 540, the whole content duration.
            cuepointManager.OnPlayerPositionChanged(TimeSpan.FromSeconds(610));
            positions.PlayerPosition = TimeSpan.FromSeconds(610);
            Assert.Equal(TimeSpan.FromSeconds(10), positions.AdPosition);
            Assert.Equal(TimeSpan.FromSeconds(540), positions.ContentPosition);

            // A reset leaves no ad current, so the next stream's position is its content's.
            positions.Reset();
            Assert.Equal(TimeSpan.Zero, positions.ContentDuration);
            positions.PlayerPosition = TimeSpan.FromSeconds(5);
            Assert.Equal(TimeSpan.Zero, positions.AdPosition);
        }
    }

    public class SeekStateMachineTests
    {
        [Fact]
        public void OneSeekEndedPerSeekWithoutWaitingForTheHandler()
        {
            // The handler blocks on the gate, so a count still at zero after SetState returns
            // shows that SeekEnded is raised without waiting for its handler.
            var machine = new MELVOTRASeekStateMachine();
            var gate = new ManualResetEventSlim();
            var ended = new SemaphoreSlim(0);
            var count = 0;
            machine.SeekEnded += (s, e) =>
            {
                // The wait is bounded at five seconds so a failing run ends instead of hanging.
                gate.Wait(TimeSpan.FromSeconds(5));
                Interlocked.Increment(ref count);
                ended.Release();
            };

            machine.SetState(MELVOTRASeekStateMachine.SeekState.STARTED);
            machine.SetState(MELVOTRASeekStateMachine.SeekState.BUFFERING);
            Assert.True(machine.SeekInProgress);
            machine.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
            // The second ENDED arrives with no seek in progress; the checks below show that it
            // raises nothing more.
            machine.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
            Assert.False(machine.SeekInProgress);
            Assert.Equal(0, Volatile.Read(ref count));

            gate.Set();
            // The first wait proves one SeekEnded was raised, and the 200 ms wait that fails
            // proves that no second one follows.
            Assert.True(ended.Wait(TimeSpan.FromSeconds(5)));
            Assert.False(ended.Wait(TimeSpan.FromMilliseconds(200)));
            Assert.Equal(1, count);
        }

        [Fact]
        public void EndedWithoutAStartRaisesNothing()
        {
            var machine = new MELVOTRASeekStateMachine();
            var raised = new ManualResetEventSlim();
            machine.SeekEnded += (s, e) => raised.Set();
            // ENDED with no STARTED before it raises nothing; the test waits 200 ms because any
            // raise would come on another thread.
            machine.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
            Assert.False(raised.Wait(TimeSpan.FromMilliseconds(200)));
        }
    }

    public class AsyncLockTests
    {
        [Fact]
        public async Task OneHolderAtATime()
        {
            var asyncLock = new MELVOTRAAsyncLock();
            // The free lock is granted at once; a second request stays incomplete while the first
            // handle is held.
            var first = await asyncLock.LockAsync();
            var second = asyncLock.LockAsync();
            Assert.False(second.IsCompleted);

            // Disposing the holder's handle passes the lock to the waiting request; WaitAsync
            // bounds the wait at five seconds, and a third request then waits behind the new
            // holder.
            first.Dispose();
            var held = await second.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.False(asyncLock.LockAsync().IsCompleted);
            held.Dispose();
        }
    }
}
