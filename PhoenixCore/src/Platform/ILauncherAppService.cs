using System;
using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The apps installed on a launcher device; the platform layer registers the implementation.
    /// </summary>
    public partial interface ILauncherAppService
    {
        /// <summary>
        /// The installed apps that can be launched. Apps named in <paramref name="knownApps"/>
        /// (package id and order) keep the given order; every other app is numbered from
        /// <paramref name="firstOtherOrder"/>, and no order goes beyond
        /// <paramref name="lastOrder"/>.
        /// </summary>
        IEnumerable<AppAsset> GetLocalApps(IList<Tuple<string, int>> knownApps, int firstOtherOrder, int lastOrder);
    }
}
