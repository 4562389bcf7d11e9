using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
    /// <summary>
    /// Keeps the player type registered for each stream type and creates players of it. How a
    /// type is instantiated is left to ResolveType (by default its parameterless constructor), so
    /// an app can build players through its own container.
    /// </summary>
    public abstract class MELVOTRACoreAbstractPlayerFactory : IXSUPlayerFactory
    {
        private readonly IXSUTrace _log;
        private readonly Dictionary<MELVOTRAStreamType, Type> _players = new Dictionary<MELVOTRAStreamType, Type>();
        private readonly object _lock = new object();

        protected MELVOTRACoreAbstractPlayerFactory(IXSUTrace log)
        {
            _log = log;
        }

        /// <summary>
        /// A later registration for the same stream type replaces the earlier one.
        /// </summary>
        public void RegisterPlayer(MELVOTRAStreamType streamType, Type playerType)
        {
            if (playerType == null)
            {
                throw new ArgumentNullException(nameof(playerType));
            }
            if (!typeof(IXSUPlayer).IsAssignableFrom(playerType))
            {
                throw new ArgumentException(playerType.FullName + " is not an IXSUPlayer", nameof(playerType));
            }

            lock (_lock)
            {
                _players[streamType] = playerType;
            }
            Trace("Registered {0} for {1}", playerType.Name, streamType);
        }

        public bool CanPlay(MELVOTRAStreamType streamType)
        {
            lock (_lock)
            {
                return _players.ContainsKey(streamType);
            }
        }

        public TPlayer ResolvePlayer<TPlayer>(MELVOTRAStreamType streamType, IXSUPlayerBundle bundle) where TPlayer : class, IXSUPlayer
        {
            Type playerType;
            lock (_lock)
            {
                if (!_players.TryGetValue(streamType, out playerType))
                {
                    Trace("No player registered for {0}", streamType);
                    return null;
                }
            }

            var player = ResolveType<TPlayer>(playerType);
            if (player != null && bundle != null)
            {
                player.ApplyBundle(bundle);
            }

            Trace("Resolved {0} for {1}", playerType.Name, streamType);
            return player;
        }

        /// <summary>
        /// Creates a player of the registered type.
        /// </summary>
        protected virtual TPlayer ResolveType<TPlayer>(Type t)
        {
            return (TPlayer)Activator.CreateInstance(t);
        }

        void Trace(string format, params object[] parameters)
        {
            if (_log != null)
            {
                _log.Trace(format, parameters);
            }
        }
    }
}
