// Part of the stand-in headend (see Program.cs): the users and what the headend keeps for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Headend
{
    public class Device
    {
        public string DeviceId { get; set; }
        public string Nickname { get; set; }
        public string DeviceType { get; set; }
        public bool IsStatic { get; set; }
    }

    /// <summary>
    /// An entry of a user catalog (the watchlist or the continue-watching list). Completion is
    /// kept as the app sends it: a whole percentage.
    /// </summary>
    public class CatalogItem
    {
        public string AssetId { get; set; }
        public string ShowId { get; set; }
        public string Completion { get; set; }
        public bool CurrentEpisode { get; set; }
        public DateTime LastUpdate { get; set; }
    }

    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string PinHash { get; set; }
        public int PinFailures { get; set; }
        public DateTime PinLockedUntil { get; set; }
        public string ParentalLevel { get; set; }

        /// <summary>Whether the user has a PIN: one in users.json, or one the app set.</summary>
        public bool PinSet { get; set; }

        /// <summary>On while the user has a PIN and a level other than NC (the app's "off").</summary>
        public bool ParentalControlEnabled { get; set; }

        /// <summary>
        /// How many devices the user may still remove this month (the app's "registrations
        /// remaining"): users.json's deregistrationsPerMonth, else 2; each removal takes one.
        /// </summary>
        public int DeregistrationsLeft { get; set; }

        public string AccountId { get; set; }
        public string Email { get; set; }
        public int MaxDevices { get; set; }

        public int MaxStreams { get; set; }
        public int MaxDownloads { get; set; }
        /// <summary>Where the user's streams are served from, when not from the headend (users.json's streamBase).</summary>
        public string StreamBase { get; set; }
        public List<string> Entitlements { get; set; }
        public List<Device> Devices { get; set; }
        public List<string> Downloads { get; set; }

        /// <summary>
        /// The catalogs by "name/siteId", for example "watchlist/296".
        /// </summary>
        public Dictionary<string, List<CatalogItem>> Catalogs { get; set; }

        /// <summary>
        /// The current sync token of each catalog, by the same key.
        /// </summary>
        public Dictionary<string, string> SyncTokens { get; set; }

        public string Nickname(string deviceId)
        {
            var device = Devices.FirstOrDefault(x => x.DeviceId == deviceId);
            return device == null ? deviceId : device.Nickname;
        }
    }

    /// <summary>
    /// A playback session, from a playback config answer until FINISHED or five minutes without
    /// an update.
    /// </summary>
    public class PlaybackSession
    {
        public string Id { get; set; }
        public User User { get; set; }
        public string DeviceId { get; set; }
        public DateTime LastSeen { get; set; }
        public bool Finished { get; set; }
    }

    /// <summary>
    /// Users from users.json and their state, kept in memory: pre-login secrets, login tokens (each
    /// for one device), devices, watchlist and continue-watching catalogs with their sync tokens,
    /// playback sessions, downloads, the parental PIN and level; and the feedback sent in. Every
    /// member takes the one lock.
    /// </summary>
    public class UserStore
    {
        public const string WatchlistCatalog = "watchlist";
        public const string ContinueWatchingCatalog = "continue-watching";

        private static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan SecretTimeout = TimeSpan.FromMinutes(5);

        private readonly object _lock = new object();
        private readonly HeadendData _data;
        private readonly List<User> _users = new List<User>();
        private readonly Dictionary<string, Tuple<User, string>> _loginTokens = new Dictionary<string, Tuple<User, string>>();
        private readonly Dictionary<string, Tuple<byte[], DateTime>> _secrets = new Dictionary<string, Tuple<byte[], DateTime>>();
        private readonly Dictionary<string, Tuple<User, string>> _syncTokens = new Dictionary<string, Tuple<User, string>>();
        private readonly Dictionary<string, PlaybackSession> _sessions = new Dictionary<string, PlaybackSession>();
        private readonly List<string> _feedback = new List<string>();
        private readonly int _pinChallengeLimit;
        private readonly int _pinLockoutMinutes;

        public UserStore(HeadendData data)
        {
            _data = data;
            _pinChallengeLimit = Wire.ToInt(data.Setup.Element("pinChallengeLimit").Value, 3);
            _pinLockoutMinutes = Wire.ToInt(data.Setup.Element("pinLockoutTimeout").Value, 10);
            foreach (var node in data.Users)
            {
                var user = new User
                {
                    Username = (string)node["username"],
                    Password = (string)node["password"],
                    PinHash = string.IsNullOrEmpty((string)node["pin"]) ? null : Sha1((string)node["pin"]),
                    PinSet = !string.IsNullOrEmpty((string)node["pin"]),
                    DeregistrationsLeft = (int?)node["deregistrationsPerMonth"] ?? 2,
                    ParentalLevel = (string)node["parentalLevel"],
                    AccountId = (string)node["accountId"],
                    Email = (string)node["email"],
                    MaxDevices = (int)node["maxDevices"],
                    MaxStreams = (int)node["maxStreams"],
                    MaxDownloads = (int)node["maxDownloads"],
                    StreamBase = (string)node["streamBase"],
                    Entitlements = node["entitlements"].AsArray().Select(x => (string)x).ToList(),
                    Devices = node["devices"].AsArray().Select(x => new Device
                    {
                        DeviceId = (string)x["deviceId"],
                        Nickname = (string)x["nickname"],
                        DeviceType = (string)x["deviceType"],
                        IsStatic = (bool)x["isStatic"]
                    }).ToList(),
                    Downloads = new List<string>(),
                    Catalogs = new Dictionary<string, List<CatalogItem>>(),
                    SyncTokens = new Dictionary<string, string>()
                };
                user.ParentalControlEnabled = user.PinSet && user.ParentalLevel != "NC";
                foreach (var name in new[] { WatchlistCatalog, ContinueWatchingCatalog })
                {
                    foreach (var site in new[] { data.VodSiteId, data.LiveSiteId })
                    {
                        user.Catalogs[name + "/" + site] = new List<CatalogItem>();
                        NewSyncToken(user, name + "/" + site);
                    }
                }

                Seed(user, WatchlistCatalog, node["watchlist"].AsArray());
                Seed(user, ContinueWatchingCatalog, node["continueWatching"].AsArray());
                _users.Add(user);
            }
        }

        private void Seed(User user, string catalog, JsonArray items)
        {
            var age = items.Count;
            foreach (var item in items)
            {
                user.Catalogs[catalog + "/" + _data.VodSiteId].Add(new CatalogItem
                {
                    AssetId = (string)item["assetId"],
                    ShowId = (string)item["showId"] ?? _data.Asset((string)item["assetId"])?.Attr("showId") ?? "",
                    Completion = (string)item["completion"] ?? "0",
                    CurrentEpisode = catalog == ContinueWatchingCatalog && item["showId"] != null,
                    LastUpdate = DateTime.UtcNow.AddHours(-age--)
                });
            }
        }

        public static string Sha1(string text)
        {
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        private static string NewToken(string prefix)
        {
            return prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        public User UserForToken(string loginToken)
        {
            lock (_lock)
            {
                Tuple<User, string> session;
                return !string.IsNullOrEmpty(loginToken) && _loginTokens.TryGetValue(loginToken, out session) ? session.Item1 : null;
            }
        }

        #region Sign-in and devices

        public User FindUser(string username)
        {
            return _users.FirstOrDefault(x => string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A new 32-byte secret for the device's next sign-in; the password comes encrypted with it.
        /// </summary>
        public byte[] IssueSecret(string deviceId)
        {
            var secret = RandomNumberGenerator.GetBytes(32);
            lock (_lock)
            {
                _secrets[deviceId] = Tuple.Create(secret, DateTime.UtcNow);
            }

            return secret;
        }

        /// <summary>
        /// The device's secret, which one sign-in uses up; null when there is none or it is older
        /// than five minutes.
        /// </summary>
        public byte[] TakeSecret(string deviceId)
        {
            lock (_lock)
            {
                Tuple<byte[], DateTime> secret;
                if (deviceId == null || !_secrets.TryGetValue(deviceId, out secret))
                {
                    return null;
                }

                _secrets.Remove(deviceId);
                return secret.Item2 > DateTime.UtcNow - SecretTimeout ? secret.Item1 : null;
            }
        }

        /// <summary>
        /// Registers the device, first removing the device to kick off when one is named, and
        /// issues a login token. Returns the token, or null with the error code: DM4040 or DM4030
        /// when the device to kick off is not the user's or cannot be removed, AF4009 when the
        /// user already has as many devices as allowed.
        /// </summary>
        public string SignIn(User user, string deviceId, string nickname, string deviceType, string kickOffDeviceId, out string errorCode)
        {
            lock (_lock)
            {
                errorCode = null;
                if (!user.Devices.Any(x => x.DeviceId == deviceId))
                {
                    if (!string.IsNullOrEmpty(kickOffDeviceId))
                    {
                        errorCode = RemoveDevice(user, kickOffDeviceId);
                        if (errorCode != null)
                        {
                            return null;
                        }
                    }

                    if (user.Devices.Count >= user.MaxDevices)
                    {
                        errorCode = "AF4009";
                        return null;
                    }

                    user.Devices.Add(new Device { DeviceId = deviceId, Nickname = string.IsNullOrEmpty(nickname) ? deviceId : nickname, DeviceType = deviceType });
                }

                var token = NewToken("lt");
                _loginTokens[token] = Tuple.Create(user, deviceId);
                return token;
            }
        }

        /// <summary>
        /// A login token for a cast receiver playing for the user.
        /// </summary>
        public string CastToken(User user, string castDeviceId)
        {
            lock (_lock)
            {
                var token = NewToken("lt");
                _loginTokens[token] = Tuple.Create(user, castDeviceId);
                return token;
            }
        }

        /// <summary>
        /// Ends a sign-in; false for an unknown token.
        /// </summary>
        public bool SignOut(string loginToken)
        {
            lock (_lock)
            {
                return !string.IsNullOrEmpty(loginToken) && _loginTokens.Remove(loginToken);
            }
        }

        /// <summary>
        /// Removes a registered device and ends its sign-ins. Returns null, or the error code:
        /// DM4040 for a device the user does not have, DM4030 for a static device (a set-top box).
        /// </summary>
        public string RemoveDevice(User user, string deviceId)
        {
            lock (_lock)
            {
                var device = user.Devices.FirstOrDefault(x => x.DeviceId == deviceId);
                if (device == null)
                {
                    return "DM4040";
                }

                if (device.IsStatic)
                {
                    return "DM4030";
                }

                user.Devices.Remove(device);
                user.DeregistrationsLeft = Math.Max(0, user.DeregistrationsLeft - 1);
                foreach (var token in _loginTokens.Where(x => x.Value.Item1 == user && x.Value.Item2 == deviceId).Select(x => x.Key).ToList())
                {
                    _loginTokens.Remove(token);
                }

                return null;
            }
        }

        /// <summary>
        /// A copy of the user's devices, in the order they were registered.
        /// </summary>
        public List<Device> Devices(User user)
        {
            lock (_lock)
            {
                return user.Devices.ToList();
            }
        }

        #endregion

        #region Parental PIN

        /// <summary>
        /// Compares the SHA-1 of a PIN with the user's. Returns null when it matches, else PN4030,
        /// or PN4031 while the PIN is locked: after as many failures in a row as the setup
        /// bundle's pinChallengeLimit, for its pinLockoutTimeout minutes.
        /// </summary>
        public string VerifyPin(User user, string pinHash)
        {
            lock (_lock)
            {
                if (user.PinLockedUntil > DateTime.UtcNow)
                {
                    return "PN4031";
                }

                if (string.Equals(pinHash, user.PinHash, StringComparison.OrdinalIgnoreCase))
                {
                    user.PinFailures = 0;
                    return null;
                }

                user.PinFailures++;
                if (user.PinFailures >= _pinChallengeLimit)
                {
                    user.PinFailures = 0;
                    user.PinLockedUntil = DateTime.UtcNow.AddMinutes(_pinLockoutMinutes);
                    return "PN4031";
                }

                return "PN4030";
            }
        }

        public int PinAttemptsRemaining(User user)
        {
            lock (_lock)
            {
                return user.PinLockedUntil > DateTime.UtcNow ? 0 : _pinChallengeLimit - user.PinFailures;
            }
        }

        public int PinLockoutMinutes(User user)
        {
            lock (_lock)
            {
                var left = user.PinLockedUntil - DateTime.UtcNow;
                return left > TimeSpan.Zero ? (int)Math.Ceiling(left.TotalMinutes) : 0;
            }
        }

        /// <summary>
        /// Sets the PIN (its SHA-1) when one is given and the parental level when one is given;
        /// the controls are on while there is a PIN and the level is not NC.
        /// </summary>
        public void SetParental(User user, string pinHash, string level)
        {
            lock (_lock)
            {
                if (!string.IsNullOrEmpty(pinHash))
                {
                    user.PinHash = pinHash.ToLowerInvariant();
                    user.PinFailures = 0;
                    user.PinLockedUntil = DateTime.MinValue;
                }

                if (!string.IsNullOrEmpty(level))
                {
                    user.ParentalLevel = level;
                }

                user.PinSet = user.PinHash != null;
                user.ParentalControlEnabled = user.PinSet && user.ParentalLevel != "NC";
            }
        }

        /// <summary>
        /// Gives the user a new four-digit PIN, which the headend would email; returns it.
        /// </summary>
        public string ResetPin(User user)
        {
            var pin = RandomNumberGenerator.GetInt32(0, 10000).ToString("0000", CultureInfo.InvariantCulture);
            SetParental(user, Sha1(pin), null);
            return pin;
        }

        #endregion

        #region User catalogs

        private void NewSyncToken(User user, string key)
        {
            var token = NewToken("st");
            user.SyncTokens[key] = token;
            _syncTokens[token] = Tuple.Create(user, key);
        }

        /// <summary>
        /// The user and catalog ("name/siteId") a sync token was issued for. Tokens of earlier
        /// versions of a catalog still name it; the answer is always its current content.
        /// </summary>
        public Tuple<User, string> SyncTokenTarget(string syncToken)
        {
            lock (_lock)
            {
                Tuple<User, string> target;
                return !string.IsNullOrEmpty(syncToken) && _syncTokens.TryGetValue(syncToken, out target) ? target : null;
            }
        }

        /// <summary>
        /// Each catalog as (name, siteId, current sync token).
        /// </summary>
        public List<Tuple<string, string, string>> SyncTokens(User user)
        {
            lock (_lock)
            {
                return user.SyncTokens.Select(x => Tuple.Create(x.Key.Split('/')[0], x.Key.Split('/')[1], x.Value)).ToList();
            }
        }

        /// <summary>
        /// A copy of a catalog, last updated first; null for an unknown catalog.
        /// </summary>
        public List<CatalogItem> Catalog(User user, string key)
        {
            lock (_lock)
            {
                List<CatalogItem> items;
                return user.Catalogs.TryGetValue(key, out items) ? items.OrderByDescending(x => x.LastUpdate).ToList() : null;
            }
        }

        /// <summary>
        /// Adds an entry or updates the one of the same asset. In the continue-watching list the
        /// saved episode becomes its show's current episode. Returns false for an unknown catalog.
        /// </summary>
        public bool SaveItem(User user, string key, string assetId, string showId, string completion)
        {
            lock (_lock)
            {
                List<CatalogItem> items;
                if (!user.Catalogs.TryGetValue(key, out items))
                {
                    return false;
                }

                var item = items.FirstOrDefault(x => x.AssetId == assetId && x.ShowId == showId);
                if (item == null)
                {
                    item = new CatalogItem { AssetId = assetId, ShowId = showId };
                    items.Add(item);
                }

                item.Completion = string.IsNullOrEmpty(completion) ? "0" : completion;
                item.LastUpdate = DateTime.UtcNow;
                if (key.StartsWith(ContinueWatchingCatalog + "/") && !string.IsNullOrEmpty(showId))
                {
                    foreach (var other in items.Where(x => x.ShowId == showId))
                    {
                        other.CurrentEpisode = other == item;
                    }
                }

                NewSyncToken(user, key);
                return true;
            }
        }

        /// <summary>
        /// Removes the entry of the asset, or every entry of the show when no asset is given.
        /// Returns the number removed, or -1 for an unknown catalog.
        /// </summary>
        public int RemoveItem(User user, string key, string assetId, string showId)
        {
            lock (_lock)
            {
                List<CatalogItem> items;
                if (!user.Catalogs.TryGetValue(key, out items))
                {
                    return -1;
                }

                var removed = string.IsNullOrEmpty(assetId)
                    ? items.RemoveAll(x => x.ShowId == showId)
                    : items.RemoveAll(x => x.AssetId == assetId);
                if (removed > 0)
                {
                    NewSyncToken(user, key);
                }

                return removed;
            }
        }

        #endregion

        #region Playback

        /// <summary>
        /// The nicknames of the user's other devices that are playing now.
        /// </summary>
        public List<string> OtherDevicesPlaying(User user, string deviceId)
        {
            lock (_lock)
            {
                var since = DateTime.UtcNow - SessionTimeout;
                return _sessions.Values
                    .Where(x => x.User == user && x.DeviceId != deviceId && !x.Finished && x.LastSeen > since)
                    .Select(x => user.Nickname(x.DeviceId))
                    .Distinct()
                    .ToList();
            }
        }

        /// <summary>
        /// Starts a session; an unfinished session of the same device ends, as one device plays
        /// one thing at a time.
        /// </summary>
        public PlaybackSession StartSession(User user, string deviceId)
        {
            lock (_lock)
            {
                foreach (var old in _sessions.Values.Where(x => x.User == user && x.DeviceId == deviceId))
                {
                    old.Finished = true;
                }

                var session = new PlaybackSession { Id = NewToken("ps"), User = user, DeviceId = deviceId, LastSeen = DateTime.UtcNow };
                _sessions[session.Id] = session;
                return session;
            }
        }

        /// <summary>
        /// Marks a session seen, and ended when its status is FINISHED. Returns null when the
        /// session is unknown, not the user's, or already ended or timed out.
        /// </summary>
        public PlaybackSession UpdateSession(User user, string sessionId, string status)
        {
            lock (_lock)
            {
                PlaybackSession session;
                if (string.IsNullOrEmpty(sessionId) || !_sessions.TryGetValue(sessionId, out session) || session.User != user
                    || session.Finished || session.LastSeen < DateTime.UtcNow - SessionTimeout)
                {
                    return null;
                }

                session.LastSeen = DateTime.UtcNow;
                session.Finished = string.Equals(status, "FINISHED", StringComparison.OrdinalIgnoreCase);
                return session;
            }
        }

        /// <summary>
        /// Records a download of the asset to the device. False when the user already has the
        /// most downloads allowed.
        /// </summary>
        public bool ActivateDownload(User user, string deviceId, string assetId)
        {
            lock (_lock)
            {
                var key = assetId + "@" + deviceId;
                if (user.Downloads.Contains(key))
                {
                    return true;
                }

                if (user.Downloads.Count >= user.MaxDownloads)
                {
                    return false;
                }

                user.Downloads.Add(key);
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Keeps a feedback message and writes it to the log.
        /// </summary>
        public void RecordFeedback(string from, string subject, string body, string deviceName, User user)
        {
            var line = string.Format(CultureInfo.InvariantCulture, "{0} feedback from {1} ({2}, {3}): {4} | {5}",
                Wire.Iso(DateTime.UtcNow), from, user == null ? "not signed in" : user.Username, deviceName, subject, body);
            lock (_lock)
            {
                _feedback.Add(line);
            }

            Console.WriteLine("  " + line);
        }
    }
}
