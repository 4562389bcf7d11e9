/*
 * Supplies the fixed identity values for the app: name, product code, site IDs and product type,
 * mostly as virtual properties that a subclass can override. SessionID is built on first read by
 * SHA-1 hashing device details with the current time. It is then cached in _sessionID for the life
 * of the instance. InstalledLinkedAppIds asks the IAppService from the MvvmCross container which
 * companion apps are installed. It returns their lower-case family keys, leaving out the family
 * this app itself belongs to.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;

namespace Zenvimex.Go.Core
{
    public abstract class BaseApplicationProperties : IApplicationProperties
    {
        private string _version;
        /// <summary>
        /// Null until a subclass sets it through the protected setter.
        /// </summary>
        public virtual string Version
        {
            get
            {
                return _version;
            }
            protected set
            {
                _version = value;
            }
        }

        public virtual string AppName
        {
            get
            {
                return "Zenvimex Go";
            }
        }

        public virtual string ProductName
        {
            get
            {
                return "GO2";
            }
        }

        /// <summary>
        /// Follows ProductName, so a subclass that overrides only ProductName changes this value
        /// too.
        /// </summary>
        public virtual string ReportableProductName
        {
            get
            {
                return ProductName;
            }
        }

        public virtual string SecureStoreID
        {
            get
            {
                return "";
            }
        }

        public virtual ProductType ProductType
        {
            get
            {
                return ProductType.GO2;
            }
        }

        public virtual string VODSiteID
        {
            get
            {
                return "296";
            }
        }

        public virtual string LiveSiteID
        {
            get
            {
                return "206";
            }
        }

        private string _sessionID;
        public string SessionID
        {
            get
            {
                // An empty or null field counts as unset, so the hash is computed once per
                // instance and reused on every later read.
                if (string.IsNullOrEmpty(_sessionID))
                {
                    // Both services must be registered in the Mvx container before the first read,
                    // or Resolve fails here.
                    var sha1Hasher = Mvx.Resolve<ISHA1Hasher>();
                    var platformProperties = Mvx.Resolve<IPlatformProperties>();
                    // The inputs are joined with no separator, and the tick count makes the ID
                    // differ each time a new instance computes it.
                    _sessionID = sha1Hasher.ToHashedHexString(platformProperties.DeviceID + platformProperties.DeviceNickName + DateTime.Now.Ticks.ToString());
                }
                return _sessionID;
            }
        }

        /// <summary>
        /// Not virtual, so subclasses cannot change it.
        /// </summary>
        public bool SupportsOffline
        {
            get
            {
                return false;
            }
        }

        public virtual string SupplementalApplicationId
        {
            get
            {
                return "NO VALUE";
            }
        }

        public async Task<List<string>> InstalledLinkedAppIds()
		{
			var installedApps = new List<string>();

			// Item1 is the key returned to callers, and Item2 is compared with this app's product
			// name. Each family is listed twice with a different Id and LoadId, so either variant
			// being installed counts.
			var linkedApps = new List<Tuple<string, string, AppAsset>>();

			linkedApps.Add(new Tuple<string, string, AppAsset>("GO", "GO", new AppAsset()
			{
				Id = "au.com.zenvimex",
				LoadId = "au.com.zenvimex",
				Title = "Zenvimex Go"
			}));

			linkedApps.Add(new Tuple<string, string, AppAsset>("GO", "GO", new AppAsset()
			{
				Id = "au.com.zenvimex.ZenvimexGo",
				LoadId = "foxtelgo://",
				Title = "Zenvimex Go"
			}));

			linkedApps.Add(new Tuple<string, string, AppAsset>("NOW", "PLAY", new AppAsset()
			{
				Id = "au.com.zenvimex.Now",
                LoadId = "au.com.zenvimex.Now",
				Title = "Zenvimex Now"
			}));

			linkedApps.Add(new Tuple<string, string, AppAsset>("NOW", "PLAY", new AppAsset()
			{
				Id = "au.com.zenvimex.ZenvimexNow",
				LoadId = "foxtelnow://",
				Title = "Zenvimex Now"
			}));

			linkedApps.Add(new Tuple<string, string, AppAsset>("KIDS", "KIDS", new AppAsset()
			{
				Id = "au.com.zenvimex.Kids",
                LoadId = "au.com.zenvimex.Kids",
				Title = "Zenvimex Kids"
			}));

			linkedApps.Add(new Tuple<string, string, AppAsset>("KIDS", "KIDS", new AppAsset()
			{
				Id = "au.com.zenvimex.kids",
				LoadId = "ZenvimexKids://",
				Title = "Zenvimex Kids"
			}));

				var appService = Mvx.Resolve<IAppService>();
				foreach (var item in linkedApps)
				{
					// Entries are checked one at a time, and the install check runs first for
					// every entry. Contains stops a family added by its first variant from being
					// added again. The regex keeps only letters, so "GO2" becomes "GO" and matches
					// the two GO entries, which are skipped. If both companion apps are installed,
					// the result is ["now", "kids"].
					if (await appService.IsAppInstalled(item.Item3) &&
					    !installedApps.Contains(item.Item1.ToLower()) &&
					    Regex.Replace(ProductName, "[^a-zA-Z]", "") != item.Item2)
					{
						installedApps.Add(item.Item1.ToLower());
					}
				}

			return installedApps;
		}
    }
}
