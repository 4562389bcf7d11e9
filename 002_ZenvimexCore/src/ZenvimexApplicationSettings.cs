/*
 * Keeps the application settings in memory and stores them in settings.xml. ReloadAsync reads the
 * "general" node and a per-user node under "preferences". PersistAsync re-reads the file, makes
 * sure its sections exist, writes every value back and saves the whole document. Video quality is
 * held per connection type in a dictionary and saved as a string whose shape depends on the
 * product type: "WIFI:HD|MOBILE NETWORK:LOW" for Mobile and a single "ALL:..." entry otherwise.
 * Both async methods swallow every exception.
 */
namespace Zenvimex.Core
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;

	using PCLStorage;

	using Phoenix.Core;
	using Phoenix.Core.Authentication;
	using Phoenix.Core.Security;



	using Zenvimex.API.Authentication;

	using OBSAFEN.Core;


	using Polly;

	using System.Threading.Tasks;
	using System.Threading;

	public class ZenvimexApplicationSettings : IZenvimexApplicationSettings
	{
		/// <summary>
		/// Maps each connection type to its chosen quality. It stays empty until ReloadAsync or a
		/// setter fills it, and the serialiser repairs it when keys are missing.
		/// </summary>
		private Dictionary<ConnectionType, VideoQuality> _videoQuality = new Dictionary<ConnectionType, VideoQuality>();

		/// <summary>
		/// Start of the usage interval not yet added to TimeUsedInMinutes. PersistAsync moves it
		/// forward on each save.
		/// </summary>
		private DateTime _timeInstantiated;

		public ZenvimexApplicationSettings()
		{
			// One UtcNow reading is shared by all the timestamps, so launch, first run, last run
			// and last resume start out equal.
			var now = DateTime.UtcNow;

			this._launchTime = now;
			this.FirstRun = now;
			// MinValue marks that no day of use is known yet. ReloadAsync replaces it with the
			// stored value or with now.
			this.LastDayUsed = DateTime.MinValue;
			this.LastUpdate = now;
			this.LastRun = now;
			this._timeInstantiated = now;
			this.ApplicationUse = new Stopwatch();
			this.ApplicationUse.Start();
			this.LastResume = _launchTime;
			this.SoundQualityPreference = MELVOTRASoundQuality.Stereo;
		}

		private Phoenix.Core.Timer stressTestTimer;

		private void StressTestTimer_Elapsed(object sender, EventArgs e)
        {
            // Starts a save and a reload on the thread pool at the same time, and neither task is
            // awaited.
            var t1 = Task.Run(async () => await this.PersistAsync());
            var t2 = Task.Run(async () => await this.ReloadAsync());
        }

        /// <summary>
        /// Ensures the document has a root plus "general", "searches", "preferences" and
        /// "loginData" sections. Null or empty text yields a new "settings" root holding those four
        /// empty elements. Malformed text makes XDocument.Parse throw XmlException, which is left
        /// to the caller. Descendants searches the whole tree, so an existing section nested at any
        /// depth is accepted.
        /// </summary>
        public static XDocument GetWellFormedSettingsDocument(string settingsXmlText)
		{ 
			XDocument doc = string.IsNullOrEmpty(settingsXmlText) ? new XDocument() : XDocument.Parse(settingsXmlText);
			
			if (doc.Root == null)
			{
				var root = new XElement("settings");

				doc.Add(root);
			}

			var node = doc.Descendants("general").FirstOrDefault();

			if (node == null)
			{
				node = new XElement("general");

				doc.Root.Add(node);
			}

			var searchesNode = doc.Descendants("searches").FirstOrDefault();

			if (searchesNode == null)
			{
				searchesNode = new XElement("searches");

				doc.Root.Add(searchesNode);
			}

			var prefsNode = doc.Descendants("preferences").FirstOrDefault();

			if (prefsNode == null)
			{
				prefsNode = new XElement("preferences");

				doc.Root.Add(prefsNode);
			}

			var loginNode = doc.Descendants("loginData").FirstOrDefault();

			if (loginNode == null)
			{
				loginNode = new XElement("loginData");

				doc.Root.Add(loginNode);
			}

			return doc;
		}

		public DateTime LaunchTime
		{
			get
			{
				return _launchTime;
			}
		}

		/// <summary>
		/// "HD" maps to High, "BEST" to Best and "LOW" to Low. Any other text, including null, maps
		/// to High.
		/// </summary>
		VideoQuality GetVideoQualityFromDescription(string description)
		{
			switch (description)
			{
				case "HD":
					return VideoQuality.High;

				case "BEST":
					return VideoQuality.Best;

				case "LOW":
					return VideoQuality.Low;

				default:
					return VideoQuality.High;
			}
		}

		/// <summary>
		/// The inverse of GetVideoQualityFromDescription for High, Low and Best. Any other enum
		/// value is written as "BEST".
		/// </summary>
		string GetDescriptionFromVideoQuality(VideoQuality videoQuality)
		{
			switch (videoQuality)
			{
				case VideoQuality.High:
					{
						return "HD";
					}

				case VideoQuality.Low:
					{
						return "LOW";
					}

				case VideoQuality.Best:
					{
						return "BEST";
					}
			}

			return "BEST";
		}

		string GetDescriptionFromConnectionType(ConnectionType connectionType)
		{
			switch (connectionType)
			{
				case ConnectionType.Wifi:
					{
						return "WIFI";
					}

				case ConnectionType.Mobile:
					{
						return "MOBILE NETWORK";
					}

				default:
					return "ALL";
			}
		}

		/// <summary>
		/// Only "WI-FI" and "MOBILE NETWORK" are matched. "ALL", "WIFI" and any other text fall
		/// through to Wifi.
		/// </summary>
		ConnectionType GetConnectionTypeFromDescription(string description)
		{
			switch (description)
			{
				case "ALL":
					{
						break;
					}

				case "WI-FI":
					{
						return ConnectionType.Wifi;
					}

				case "MOBILE NETWORK":
					{
						return ConnectionType.Mobile;
					}
			}

			return ConnectionType.Wifi;
		}

		/// <summary>
		/// For Mobile products this writes both entries, for example Wifi High and Mobile Low give
		/// "WIFI:HD|MOBILE NETWORK:LOW". For other products it writes one "ALL" entry: the shared
		/// quality when Mobile and Wifi agree, and BEST when they differ. For example, Mobile High
		/// with Wifi Low gives "ALL:BEST".
		/// </summary>
		string SerialiseVideoQuality()
		{
			var productType = MvvmCross.Platform.Mvx.Resolve<IApplicationProperties>().ProductType;

			var ret = "";

			try
			{
				if (productType == ProductType.Mobile)
				{
					var wifi = GetDescriptionFromConnectionType(ConnectionType.Wifi) + ":" + GetDescriptionFromVideoQuality(this._videoQuality[ConnectionType.Wifi]);
					var mobile = GetDescriptionFromConnectionType(ConnectionType.Mobile) + ":" + GetDescriptionFromVideoQuality(this._videoQuality[ConnectionType.Mobile]);
					ret = String.Join("|", new String[] { wifi, mobile });
				}
				else
				{
					if (this._videoQuality[ConnectionType.Mobile] == VideoQuality.Low && this._videoQuality[ConnectionType.Wifi] == VideoQuality.Low)
					{
						ret = "ALL:" + this.GetDescriptionFromVideoQuality(VideoQuality.Low);
					}
					else if (this._videoQuality[ConnectionType.Mobile] == VideoQuality.Best && this._videoQuality[ConnectionType.Wifi] == VideoQuality.Best)
					{
						ret = "ALL:" + this.GetDescriptionFromVideoQuality(VideoQuality.Best);
					}
					else if (this._videoQuality[ConnectionType.Mobile] == VideoQuality.High && this._videoQuality[ConnectionType.Wifi] == VideoQuality.High)
					{
						ret = "ALL:" + this.GetDescriptionFromVideoQuality(VideoQuality.High);
					}
					else
					{
						ret = "ALL:" + this.GetDescriptionFromVideoQuality(VideoQuality.Best);
					}
				}
			}
			catch (KeyNotFoundException ex0)
			{
				_ = ex0;

				if (productType == ProductType.Mobile)
				{
					// overwrite the bad values
					this._videoQuality[ConnectionType.Wifi] = VideoQuality.High;
					this._videoQuality[ConnectionType.Mobile] = VideoQuality.High;

					var wifi = GetDescriptionFromConnectionType(ConnectionType.Wifi) + ":" + GetDescriptionFromVideoQuality(VideoQuality.High);
					var mobile = GetDescriptionFromConnectionType(ConnectionType.Mobile) + ":" + GetDescriptionFromVideoQuality(VideoQuality.High);
					ret = String.Join("|", new String[] { wifi, mobile });
				}
				else
				{
					// overwrite the bad values
					this._videoQuality[ConnectionType.Mobile] = VideoQuality.Best;
					this._videoQuality[ConnectionType.Wifi] = VideoQuality.Best;
					this._videoQuality[ConnectionType.Any] = VideoQuality.Best;

					ret = "ALL:" + this.GetDescriptionFromVideoQuality(VideoQuality.Best);
				}
			}

			return ret;
		}

		/// <summary>
		/// Reads the format written by SerialiseVideoQuality, taking the text after the first ':'
		/// of each entry. With a Mobile product and two entries, the first entry is taken as Wifi
		/// and the second as Mobile whatever their labels say. A single Mobile entry sets all three
		/// keys to Low only when it is exactly "LOW" and to High otherwise, so "ALL:BEST" becomes
		/// High. For example, "WIFI:HD|MOBILE NETWORK:LOW" gives Wifi High and Mobile Low.
		/// </summary>
		void DeserialiseVideoQuality(string str)
		{
			var productType = MvvmCross.Platform.Mvx.Resolve<IApplicationProperties>().ProductType;

			var components = str.Split('|');

			if (productType == ProductType.Mobile)
			{
				if (components.Count() > 1)
				{
					var wifiStr = components[0].Split(':')[1];
					var mobileStr = components[1].Split(':')[1];

					var wifi = GetVideoQualityFromDescription(wifiStr);
					var mobile = GetVideoQualityFromDescription(mobileStr);
					
					_videoQuality[ConnectionType.Wifi] = wifi;                    
					_videoQuality[ConnectionType.Mobile] = mobile;
				}
				else
				{
					if (components[0] == "LOW")
					{
						_videoQuality[ConnectionType.Wifi] = VideoQuality.Low;
						_videoQuality[ConnectionType.Mobile] = VideoQuality.Low;
						_videoQuality[ConnectionType.Any] = VideoQuality.Low;
					}
					else
					{
						_videoQuality[ConnectionType.Wifi] = VideoQuality.High;
						_videoQuality[ConnectionType.Mobile] = VideoQuality.High;
						_videoQuality[ConnectionType.Any] = VideoQuality.High;
					}
				}
			}
			else
			{
				// A bare "LOW" or "BEST" is accepted as written. Anything else must contain ':',
				// as in "ALL:HD" giving High; without it, indexing [1] throws
				// IndexOutOfRangeException.
				switch (components[0])
				{
					case "LOW":
						{
							_videoQuality[ConnectionType.Mobile] = VideoQuality.Low;
							_videoQuality[ConnectionType.Wifi] = VideoQuality.Low;
							_videoQuality[ConnectionType.Any] = VideoQuality.Low;
							break;
						}

					case "BEST":
						{
							_videoQuality[ConnectionType.Mobile] = VideoQuality.Best;
							_videoQuality[ConnectionType.Wifi] = VideoQuality.Best;
							_videoQuality[ConnectionType.Any] = VideoQuality.Best;
							break;
						}

					default:
						{
							var desc = components[0].Split(':')[1];
							var preferred = GetVideoQualityFromDescription(desc);
							_videoQuality[ConnectionType.Mobile] = preferred;
							_videoQuality[ConnectionType.Wifi] = preferred;
							_videoQuality[ConnectionType.Any] = preferred;
							break;
						}
				}
			}
		}

		/// <summary>
		/// Enum.TryParse matches the enum names case-sensitively. Empty or unknown text falls back
		/// to Stereo, the same default the constructor sets.
		/// </summary>
		MELVOTRASoundQuality DeserialiseSoundQuality(string str)
		{
            MELVOTRASoundQuality ret;

            return !System.Enum.TryParse<MELVOTRASoundQuality>(str, out ret) ? MELVOTRASoundQuality.Stereo : ret;
		}

		public bool ShowProgramsInPackageOnly { get; set; }
		public bool SuggestionsBasedOnViewing { get; set; }
		public int NumberOfLaunches { get; set; }
		public int NumberOfLaunchesSinceUpgrade { get; set; }
		public DateTime FirstRun { get; set; }
		public int TimeUsedInMinutes { get; set; }
		public DateTime LastDayUsed { get; set; }
		public string LastInstalledVersion { get; set; }
		public bool ChromecastOnboardingComplete { get; set; }
		public DateTime LastUpdate { get; set; }
		public string CacheVersion { get; set; }
		public DateTime LastRun { get; set; }
		public bool HasEverLoggedIn { get; set; }
		public bool IsFirstRun { get; set; }
		public Stopwatch ApplicationUse { get; private set; }
		public DateTime LastResume { get; set; }
		
		public DateTime LastEPGRefreshTime { get; set; }
		public DateTime NextEPGRefreshTime { get; set; }

        public bool TVScanComplete { get; set; }
        public string TVScanPostCode { get; set; }
        public string TVScanRegionCode { get; set; }
        public string TVScanChannelList { get; set; }
        public string PreferredLCNList { get; set; }

		private readonly DateTime _launchTime;

		/// <summary>
		/// A connection type with no stored entry reports Best.
		/// </summary>
		public VideoQuality VideoQualityForConnectionType(ConnectionType connectionType)
		{
			VideoQuality value;

			if (!this._videoQuality.TryGetValue(connectionType, out value))
			{
				return VideoQuality.Best;
			}

			return value;
		}

		public void SetVideoQualityForConnectionType(ConnectionType connectionType, VideoQuality quality)
		{
			this._videoQuality[connectionType] = quality;
		}

		/// <summary>
		/// Fills all three keys, including the Mobile and Wifi pair that SerialiseVideoQuality
		/// reads, so serialising afterwards needs no repair.
		/// </summary>
		public void SetVideoQuality(VideoQuality quality)
		{
			this._videoQuality[ConnectionType.Mobile] = quality;
			this._videoQuality[ConnectionType.Wifi] = quality;
			this._videoQuality[ConnectionType.Any] = quality;
		}

		public bool UseSwitchProxy { get; set; }

		public bool PlaybackTimer_IsTimerRunning { get; set; }
		public bool PlaybackTimer_IsTimeUp { get; set; }
		public DateTime PlaybackTimer_TimerStartTimeUtc { get; set; }
		public int PlaybackTimer_DurationInMinutes { get; set; }
        public bool ClosedCaptionsPreference { get; set; }
        public string SWUpdateStatus { get; set; }
        public string FWUpdateStatus { get; set; }

		public MELVOTRASoundQuality SoundQualityPreference { get; set; }

		/// <summary>
		/// reloads the settings from persistent storage into memory.
		/// </summary>
		public async Task ReloadAsync()
		{
			try
			{
				// Returns null when the file has no "general" section, and then the else branch
				// below runs.
				var node = await PCLStorageUtils.GetAppSettingsNodeAsync("general");

				if (node != null)
				{
					var now = DateTime.UtcNow;

					this.HasEverLoggedIn = node.Attribute("hasLoggedIn").ValueOrDefault(false);
					this.CacheVersion = node.Attribute("cache").ValueOrDefault("");
					// Each reload counts one launch by adding 1 to the stored count. PersistAsync
					// writes the new count back, so each reload followed by a save raises the
					// stored value by one.
					this.NumberOfLaunches = node.Attribute("launches").ValueOrDefault(0) + 1;
					this.NumberOfLaunchesSinceUpgrade = node.Attribute("launchesSinceUpgrade").ValueOrDefault(0) + 1;
					this.FirstRun = node.Attribute("firstRun").ValueOrDefault(now);
					this.LastRun = node.Attribute("lastRun").ValueOrDefault(now);
					this.LastDayUsed = node.Attribute("lastDayUsed").ValueOrDefault(now);
					this.LastInstalledVersion = node.Attribute("lastInstalledVersion").ValueOrDefault("");
					this.ChromecastOnboardingComplete = node.Attribute("chromecastOnboardComplete").ValueOrDefault(false);
					this.LastUpdate = node.Attribute("lastUpdate").ValueOrDefault(now);
					this.TimeUsedInMinutes = node.Attribute("timeUsed").ValueOrDefault(0);
					// A first run is one where no last run has been stored yet.
					this.IsFirstRun = node.Attribute("lastRun") == null;

					this.UseSwitchProxy = node.Attribute("useSP").ValueOrDefault(false);

					this.PlaybackTimer_IsTimerRunning = node.Attribute("playbackTimer_IsTimerRunning").ValueOrDefault(false);
					this.PlaybackTimer_IsTimeUp = node.Attribute("playbackTimer_IsTimeUp").ValueOrDefault(false);
					this.PlaybackTimer_TimerStartTimeUtc = node.Attribute("playbackTimer_TimerStartTimeUtc").ValueOrDefault(DateTime.MinValue);
					this.PlaybackTimer_DurationInMinutes = node.Attribute("playbackTimer_DurationInMinutes").ValueOrDefault(-1);

					this.TVScanComplete = node.Attribute("TVScanComplete").ValueOrDefault(false);
					this.TVScanPostCode = node.Attribute("TVScanPostCode").ValueOrDefault("");
					this.TVScanChannelList = node.Attribute("TVScanChannelList").ValueOrDefault("");
					this.PreferredLCNList = node.Attribute("PreferredLCNList").ValueOrDefault("");

                    this.SWUpdateStatus = node.Attribute("SWUpdateStatus").ValueOrDefault("");
                    this.FWUpdateStatus = node.Attribute("FWUpdateStatus").ValueOrDefault("");
				}
				else
				{
					// With no stored section, the timer duration takes the same -1 used when its
					// attribute is missing, and the run is treated as the first.
					this.PlaybackTimer_DurationInMinutes = -1;
					this.IsFirstRun = true;
				}
				// defaults here:

				this.ShowProgramsInPackageOnly = true;
				this.SuggestionsBasedOnViewing = true;

				this.SetVideoQuality(VideoQuality.Best);

				// now in the preferences container:

				node = await PCLStorageUtils.GetAppSettingsNodeAsync("preferences");

				if (node != null)
				{
					// The per-user element name comes from GetPreferencesUserId, so each account,
					// and the guest, has its own element.
					var userNode = node.Descendants(GetPreferencesUserId()).FirstOrDefault();

					// we need to set some defaults anyway.
					this.ShowProgramsInPackageOnly = true;
					this.SuggestionsBasedOnViewing = true;
					this.SetVideoQuality(VideoQuality.Best);

					if (userNode != null)
					{
						this.ShowProgramsInPackageOnly = userNode.Attribute("showOnlyItemsInPackage").ValueOrDefault(this.ShowProgramsInPackageOnly);
						this.SuggestionsBasedOnViewing = userNode.Attribute("suggestionsBasedOnViewing").ValueOrDefault(this.SuggestionsBasedOnViewing);

						// Reads .Value directly, so a missing videoQuality attribute throws here.
						// The outer catch then stops the reload, and the closed-caption and sound
						// preferences keep their earlier values.
						this.DeserialiseVideoQuality(userNode.Attribute("videoQuality").Value);

						this.ClosedCaptionsPreference = userNode.Attribute("closedCaptions").ValueOrDefault(false);
						this.SoundQualityPreference = this.DeserialiseSoundQuality(userNode.Attribute("soundQuality").ValueOrDefault(""));

						this.ClosedCaptionsPreference = userNode.Attribute("closedCaptions").ValueOrDefault(false);
					}
				}
			}
			catch (Exception ex0)
			{
				_ = ex0;
			}
		}

		/// <summary>
		/// The element name is "preferences-" followed by the MD5 hex of the account id, or of
		/// "guest" when no session is authenticated. The hasher and session are resolved from the
		/// container on every call.
		/// </summary>
		private string GetPreferencesUserId()
		{
			var md5 = MvvmCross.Platform.Mvx.Resolve<IMD5Hasher>();

			var auth = MvvmCross.Platform.Mvx.Resolve<IZenvimexAuthenticationSession>();

			return "preferences-" + md5.ToHashedHexString(auth.IsAuthenticated ? auth.AccountID : "guest");
		}

		/// <summary>
		/// Read-modify-write cycle: open settings.xml or create it, parse it, overwrite the
		/// attributes from the current properties, then write the full text back.
		/// </summary>
		public async Task PersistAsync()
		{
			try
			{
				var settingsFile =
				await PCLStorageUtils.CreateFileInFolderAsync(
				PCLStorageUtils.GetOrCreateSettingsFolder(),
				"settings.xml",
				CreationCollisionOption.OpenIfExists,
				true);

				var text = await settingsFile.ReadAllTextAsync();

				XDocument doc = new XDocument();

				try
				{
					// On malformed XML the file is deleted and doc stays an empty document with no
					// "general" node. The first SetAttributeValue below then throws, and the outer
					// catch ends this save without writing. The next call's OpenIfExists recreates
					// the file.
					doc = GetWellFormedSettingsDocument(text);
				}
				catch (XmlException ex0)
				{
					_ = ex0;
					await settingsFile.DeleteAsync();
				}

				var node = doc.Descendants("general").FirstOrDefault();

				node.SetAttributeValue("launches", this.NumberOfLaunches.ToString());
				node.SetAttributeValue("launchesSinceUpgrade", this.NumberOfLaunchesSinceUpgrade.ToString());
				node.SetAttributeDateTimeValue("firstRun", FirstRun);

				// Adds the minutes since construction or the previous save. Convert.ToInt32 rounds
				// to the nearest integer, with ties going to even: 90 s (1.5 minutes) adds 2, and
				// 150 s (2.5 minutes) also adds 2.
				this.TimeUsedInMinutes += Convert.ToInt32(DateTime.UtcNow.Subtract(_timeInstantiated).TotalMinutes);

				// Moving the interval start forward keeps the next save from counting the same
				// minutes again.
				this._timeInstantiated = DateTime.UtcNow;

				node.SetAttributeValue("timeUsed", this.TimeUsedInMinutes.ToString());

				node.SetAttributeDateTimeValue("lastDayUsed", LastDayUsed);

				node.SetAttributeValue("lastInstalledVersion", this.LastInstalledVersion);

				node.SetAttributeDateTimeValue("lastUpdate", LastUpdate);

				node.SetAttributeValue("chromecastOnboardComplete", this.ChromecastOnboardingComplete.ToString());

				node.SetAttributeValue("cache", this.CacheVersion);
				// lastRun stores this session's launch time rather than the time of the save.
				node.SetAttributeDateTimeValue("lastRun", _launchTime);

				// A stored true is never replaced by false. The attribute is written when the
				// value is true or when no attribute exists yet.
				if (this.HasEverLoggedIn || node.Attribute("hasLoggedIn") == null)
				{
					node.SetAttributeValue("hasLoggedIn", this.HasEverLoggedIn.ToString());
				}

				node.SetAttributeValue("useSP", this.UseSwitchProxy);

				node.SetAttributeValue("playbackTimer_IsTimerRunning", this.PlaybackTimer_IsTimerRunning);
				node.SetAttributeValue("playbackTimer_IsTimeUp", this.PlaybackTimer_IsTimeUp);
				node.SetAttributeValue("playbackTimer_TimerStartTimeUtc", this.PlaybackTimer_TimerStartTimeUtc);
				node.SetAttributeValue("playbackTimer_DurationInMinutes", this.PlaybackTimer_DurationInMinutes);

				// ok now preferences.

				var preferencesNode = doc.Descendants("preferences").FirstOrDefault();
				var userNode = preferencesNode.Descendants(GetPreferencesUserId()).FirstOrDefault();

				if (userNode == null)
				{
					userNode = new XElement(GetPreferencesUserId());

					preferencesNode.Add(userNode);
				}

				userNode.SetAttributeValue("showOnlyItemsInPackage", this.ShowProgramsInPackageOnly.ToString());
				userNode.SetAttributeValue("suggestionsBasedOnViewing", this.SuggestionsBasedOnViewing.ToString());
				// Serialising may also fill missing dictionary keys with their defaults before the
				// string is produced.
				userNode.SetAttributeValue("videoQuality", this.SerialiseVideoQuality());
				userNode.SetAttributeValue("closedCaptions", this.ClosedCaptionsPreference.ToString());
				userNode.SetAttributeValue("soundQuality", this.SoundQualityPreference.ToString());

				node.SetAttributeValue("TVScanComplete", this.TVScanComplete.ToString());
				node.SetAttributeValue("TVScanPostCode", this.TVScanPostCode);
				node.SetAttributeValue("TVScanChannelList", this.TVScanChannelList);
				node.SetAttributeValue("PreferredLCNList", this.PreferredLCNList);
                node.SetAttributeValue("SWUpdateStatus", this.SWUpdateStatus);
                node.SetAttributeValue("FWUpdateStatus", this.FWUpdateStatus);

				var str = doc.ToString();

				// Writing is the last step, so an exception anywhere earlier leaves the file's
				// previous contents in place.
				await PCLStorageUtils.WriteAppSettingsAsync(settingsFile, str);
			}
			catch (Exception ex0)
			{
				_ = ex0;
			}
		}
	}
}
