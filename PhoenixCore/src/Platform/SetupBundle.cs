using System;
using System.Collections.ObjectModel;

namespace Phoenix.Core
{
    /// <summary>
    /// The state every setup bundle shares: menu, on-screen copy, version rules and whether the
    /// built-in fallback is in use. A product's bundle derives from this class, fills these
    /// members when it parses its download and refreshes a live bundle with
    /// <see cref="UpdateProperties"/>.
    /// </summary>
    public partial class SetupBundle : ISetupBundle
    {
        public SetupBundle()
        {
            Version = new VersionInfo();
            AppCopyManager = new AppCopyManager();
            ExpiresAt = DateTime.MaxValue;
        }

        public bool UsingFallback { get; protected set; }

        public ObservableCollection<MenuItem> MenuItems { get; protected set; }

        public IAppCopyManager AppCopyManager { get; protected set; }

        public VersionInfo Version { get; protected set; }

        /// <summary>
        /// When the bundle stops being current; never, until <see cref="Expire"/> is called.
        /// </summary>
        public DateTime ExpiresAt { get; protected set; }

        public bool Expired
        {
            get { return DateTime.UtcNow >= ExpiresAt; }
        }

        public void Expire()
        {
            ExpiresAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Takes over the shared state of a newly loaded bundle. The menu collection is refilled
        /// in place, so views bound to it see the new items; the copy manager is left to the
        /// derived bundle, which updates it in place as well.
        /// </summary>
        public virtual void UpdateProperties(SetupBundle newBundle)
        {
            if (newBundle == null)
            {
                return;
            }

            UsingFallback = newBundle.UsingFallback;
            Version = newBundle.Version;
            ExpiresAt = newBundle.ExpiresAt;

            if (MenuItems == null || newBundle.MenuItems == null)
            {
                MenuItems = newBundle.MenuItems;
            }
            else if (!ReferenceEquals(MenuItems, newBundle.MenuItems))
            {
                MenuItems.Clear();
                foreach (var item in newBundle.MenuItems)
                {
                    MenuItems.Add(item);
                }
            }
        }
    }
}
