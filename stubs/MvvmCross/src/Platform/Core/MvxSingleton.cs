// Stand-in for MvvmCross 5 (MvvmCross.Platform.Core): MvxSingleton, the one-instance base class
// whose ClearAllSingletons resets the framework (the IoC container included) for tests and app start.
using System.Collections.Generic;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Platform.Core
{
    /// <summary>
    /// Keeps track of every live singleton so that they can all be cleared at once.
    /// </summary>
    public abstract class MvxSingleton
    {
        private static readonly List<MvxSingleton> _singletons = new List<MvxSingleton>();

        protected static readonly object SingletonLock = new object();

        protected MvxSingleton()
        {
            lock (SingletonLock)
            {
                _singletons.Add(this);
            }
        }

        /// <summary>
        /// Forgets every singleton instance; the next use of the container creates a fresh, empty one.
        /// </summary>
        public static void ClearAllSingletons()
        {
            lock (SingletonLock)
            {
                foreach (var singleton in _singletons)
                {
                    singleton.Clear();
                }

                _singletons.Clear();
            }
        }

        protected abstract void Clear();
    }

    /// <summary>
    /// A class of which only one instance lives at a time, reachable through <see cref="Instance"/>.
    /// </summary>
    public abstract class MvxSingleton<TInterface> : MvxSingleton
        where TInterface : class
    {
        private static TInterface _instance;

        protected MvxSingleton()
        {
            lock (SingletonLock)
            {
                if (_instance != null)
                {
                    throw new MvxException("Only one instance of " + typeof(TInterface).FullName + " may exist at a time");
                }

                _instance = this as TInterface;
            }
        }

        public static TInterface Instance
        {
            get
            {
                lock (SingletonLock)
                {
                    return _instance;
                }
            }
        }

        protected override void Clear()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }
}
