using System;
using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The apps installed on a launcher device; the platform layer registers the implementation,
    /// which also answers as the device's <see cref="IAppService"/>.
    /// </summary>
    public partial interface ILauncherAppService : IAppService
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
