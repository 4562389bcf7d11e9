/*
 * Tracks which holder ViewGroup shows the embedded player for each IPlayerViewModelOwner, and
 * moves EmbeddedPlayerView instances between holders and a parked list. A holder carries at most
 * one player, looked up at child index 0. A player sent back to windowed mode with no registered
 * holder is parked as an orphan. RequestEmbeddedPlayer can take it back when its DataContext
 * matches the requesting owner. Each parking also schedules a sweep through PhxTailThrottle that
 * unbinds and drops all parked players. Fullscreen and windowed moves are not done here; they are
 * queued on the player as operations.
 */
using Android.Views;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Phoenix.Core;
using System.Collections.Generic;
using System.Linq;

namespace Zenvimex.Go.Core.Droid
{
    public class DroidPlayerCoordinator : IDroidPlayerCoordinator
    {
        /// <summary>
        /// Interval given to the PhxTailThrottle that runs SweepOrphans.
        /// </summary>
        const int ORPHAN_SWEEP_GRACE_MS = 2000;

        /// <summary>
        /// Players parked without a holder, read and changed only under _orphanLock.
        /// </summary>
        readonly List<EmbeddedPlayerView> _orphanedPlayers;
        readonly PhxTailThrottle _sweepOrphans;
        readonly object _orphanLock;
        /// <summary>
        /// One holder per owner; a later registration for the same owner replaces the earlier one,
        /// and a null owner is never stored.
        /// </summary>
        readonly Dictionary<IPlayerViewModelOwner, ViewGroup> _playerHolders;

        public DroidPlayerCoordinator()
        {
            _playerHolders = new Dictionary<IPlayerViewModelOwner, ViewGroup>();
            _orphanedPlayers = new List<EmbeddedPlayerView>();
            _sweepOrphans = new PhxTailThrottle(ORPHAN_SWEEP_GRACE_MS);
            _orphanLock = new object();
        }

        public void RegisterHolderForPlayerViewModelOwner(IPlayerViewModelOwner owner, ViewGroup vg)
        {
            if (owner != null)
                _playerHolders[owner] = vg;
        }

        /// <summary>
        /// The entry is removed only if it still maps to this vg, so tearing down an old holder
        /// leaves a newer registration for the same owner intact.
        /// </summary>
        public void ClearHolderRegistration(IPlayerViewModelOwner owner, ViewGroup vg)
        {
            ViewGroup existing;
            if (owner != null && _playerHolders.TryGetValue(owner, out existing) && existing == vg)
            {
                _playerHolders.Remove(owner);
            }
        }

        public void ReleasePlaybackSessionForHolder(ViewGroup holder)
        {
            var epv = PlayerForHolder(holder);
            ReleasePlaybackSession(holder, epv);
        }

        public void ReleasePlaybackSessionForPlayer(EmbeddedPlayerView epv)
        {
            // If the player's owner has no registered holder, only the session reset and the
            // unbinding happen.
            var holder = HolderForPlayerViewModelOwner(epv.DataContext as IPlayerViewModelOwner);
            ReleasePlaybackSession(holder, epv);
        }

        void ReleasePlaybackSession(ViewGroup holder, EmbeddedPlayerView epv)
        {
            if (epv != null)
            {
                // The owner's playback is reset before DataContext is cleared, so SeverOrphan then
                // finds no owner and only drops the player from the parked list, before the player
                // is detached from the holder.
                var owner = epv.DataContext as IPlayerViewModelOwner;
                if (owner != null)
                    owner.ResetCommand.Execute();

                epv.DataContext = null;
                SeverOrphan(epv);
            }
            if (holder != null)
            {
                holder.RemoveView(epv);
            }
        }

        public void RequestEmbeddedPlayer(ViewGroup holder, IPlayerViewModelOwner owner)
        {
            // The orphan is looked up before the null checks so that a parked player for this
            // owner can be either reused or severed.
            var cachedPlayer = OrphanForPlayerViewModelOwner(owner);
            if (owner == null || owner.PlayerViewModel == null)
            {
                // Without an owner or a player view model, the matching orphan is reset and
                // unbound, and the holder's player is removed.
                SeverOrphan(cachedPlayer);
                RemoveEmbeddedPlayer(holder);
            }
            else
            {
                AddEmbeddedPlayer(holder, owner, cachedPlayer);
            }
        }

        public void RequestFullscreenPlayer(ViewGroup holder)
        {
            var epv = PlayerForHolder(holder);
            // Skipped when the holder shows no player or the player is already fullscreen.
            if (epv != null && epv.PlayerWindowedState != PlayerWindowedState.Fullscreen)
            {
                epv.QueuePlayerViewOperation(new PhxOperation<PlayerViewOperationType, ViewGroup>(PlayerViewOperationType.FULLSCREEN, holder));
            }
        }

        public void RequestWindowedPlayer(EmbeddedPlayerView epv)
        {
            if (epv != null)
            {
                ViewGroup holder = null;
                holder = HolderForPlayerViewModelOwner(epv.DataContext as IPlayerViewModelOwner);
                // With no registered holder the player is parked, and the EMBED operation is still
                // queued with a null holder.
                if (holder == null)
                {
                    Orphan(epv);
                }
                epv.QueuePlayerViewOperation(new PhxOperation<PlayerViewOperationType, ViewGroup>(PlayerViewOperationType.EMBED, holder));
            }
        }

        void Orphan(EmbeddedPlayerView orphan)
        {
            lock (_orphanLock)
            {
                // A player parked already is not added twice.
                if (!_orphanedPlayers.Contains(orphan))
                {
                    _orphanedPlayers.Add(orphan);
                }
                // Every parking call hands SweepOrphans to the throttle again.
                _sweepOrphans.TailRun(
                    SweepOrphans);
            }
        }

        void SeverOrphan(EmbeddedPlayerView orphan)
        {
            lock (_orphanLock)
            {
                if (orphan != null)
                {
                    var owner = orphan.DataContext as IPlayerViewModelOwner;
                    if (owner != null)
                        owner.ResetCommand.Execute();
                    orphan.DataContext = null;
                    _orphanedPlayers.Remove(orphan);
                }
            }
        }

        /// <summary>
        /// Takes a parked player out of the list without unbinding it, so it can be reused in a
        /// holder.
        /// </summary>
        void AdoptOrphan(EmbeddedPlayerView orphan)
        {
            lock (_orphanLock)
            {
                if (orphan != null)
                {
                    _orphanedPlayers.Remove(orphan);
                }
            }
        }

        /// <summary>
        /// Unbinds every parked player and empties the list; unlike SeverOrphan, it does not reset
        /// the owners.
        /// </summary>
        void SweepOrphans()
        {
            lock (_orphanLock)
            {
                foreach (var orphan in _orphanedPlayers)
                {
                    orphan.DataContext = null;
                }
                _orphanedPlayers.Clear();
            }
        }
        /**
         *  find an orphan stalled with the specific owner
         */
        EmbeddedPlayerView OrphanForPlayerViewModelOwner(IPlayerViewModelOwner owner)
        {
            EmbeddedPlayerView orphan = null;
            lock (_orphanLock)
            {
                // Returns the first parked player whose DataContext is this owner, or null.
                orphan = _orphanedPlayers.FirstOrDefault(arg => arg.DataContext == owner);
            }
            return orphan;
        }

        ViewGroup HolderForPlayerViewModelOwner(IPlayerViewModelOwner owner)
        {
            if (owner == null) return null;
            ViewGroup holder = null;
            lock (_orphanLock)
            {
                // A missing entry leaves holder null.
                _playerHolders.TryGetValue(owner, out holder);
            }
            return holder;
        }

        private EmbeddedPlayerView PlayerForHolder(ViewGroup holder)
        {
            EmbeddedPlayerView player; 
            // Only child 0 is inspected; any other kind of view in that slot gives null.
            if (holder.ChildCount > 0 && (player = holder.GetChildAt(0) as EmbeddedPlayerView) != null)
                return player;
            return null;
        }

        private void RemoveEmbeddedPlayer(ViewGroup holder)
        {
            EmbeddedPlayerView player;
            // A holder whose first child is not a player is left untouched; otherwise the player
            // is unbound and all children are removed.
            if (holder.ChildCount > 0 && (player = holder.GetChildAt(0) as EmbeddedPlayerView) != null)
            {
                player.DataContext = null;
                holder.RemoveAllViews();
            }
        }

        private void AddEmbeddedPlayer(ViewGroup holder, IPlayerViewModelOwner context, EmbeddedPlayerView cachedPlayer)
        {
            EmbeddedPlayerView player;
            if (holder.ChildCount > 0 && (player = holder.GetChildAt(0) as EmbeddedPlayerView) != null)
            {
                // An existing player in the holder is rebound to the owner, and a different parked
                // player for that owner goes back to the orphan list, which reschedules the sweep.
                player.DataContext = context;
                if (player != cachedPlayer)
                {
                    if (cachedPlayer != null)
                    {
                        Orphan(cachedPlayer);
                    }
                }
            }
            else
            {
                // For an empty holder, the parked player is adopted if there is one; otherwise a
                // new player is created from the holder's context.
                if (cachedPlayer == null)
                {
                    cachedPlayer = new EmbeddedPlayerView(holder.Context);
                }
                else
                {
                    AdoptOrphan(cachedPlayer);
                }

                var vgParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                holder.AddView(cachedPlayer, vgParams);
                // DataContext is set only after the view has been added to the holder.
                cachedPlayer.DataContext = context;
            }
        }
    }
}
