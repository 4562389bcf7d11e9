// Stand-in only: the content providers of other parts of the device (such as the TV's channel and
// programme provider), installed by the host by authority.
using System;
using System.Collections.Generic;
using Android.Database;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        readonly Dictionary<string, Func<Android.Net.Uri, string[], ICursor>> _providers = new Dictionary<string, Func<Android.Net.Uri, string[], ICursor>>();

        /// <summary>Installs the provider that answers queries of content://authority/...: rows in the projection's columns.</summary>
        public void AddContentProvider(string authority, Func<Android.Net.Uri, string[], ICursor> query)
        {
            _providers[authority] = query;
        }

        internal Func<Android.Net.Uri, string[], ICursor> ContentProvider(string authority)
        {
            return authority != null && _providers.TryGetValue(authority, out var query) ? query : null;
        }
    }
}
