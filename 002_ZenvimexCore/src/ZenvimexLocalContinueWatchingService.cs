/*
 * Keeps per-account playback progress for assets as rows in a local SQLite table and serves
 * continue-watching carousels, next-episode lookups and per-episode progress from those rows.
 * Queries open their connection through InitialiseDbConnectionAsync, which creates the table once
 * per instance under an async lock. Methods that need the setup bundle (channel lookup, completion
 * threshold) call Initialise first, which also reloads the bundle when it is missing or expired.
 * Each row is keyed by the hashed account id plus the asset id and keeps the whole asset as XML,
 * so reads rebuild full AssetBase objects. Expired on-demand rows are purged at application start.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform.Logging;
using System.Linq;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using System.Threading.Tasks;
using PCLStorage;
using SQLite;
using System.Xml.Linq;
using Zenvimex.API.Authentication;
using MvvmCross.Plugins.Messenger;
using System.Collections.ObjectModel;
using System.Text;
using Phoenix.Core.Security;

namespace Zenvimex.Core
{
    public class ZenvimexLocalContinueWatchingService : BaseContinueWatchingService, ILocalContinueWatchingService, IApplicationLifecycleCallbacks
    {
        /// <summary>
        /// Used both by the Table attribute and by every raw SQL string, so changing it moves all
        /// reads and writes to another table; rows stored under the old name are no longer read.
        /// </summary>
        const string COMPLETIONRECORD_TABLE_NAME_AND_VERSION = "completionRecord_v3";

        /// <summary>
        /// Account ids are stored and matched only in hashed form, so every query must hash
        /// AuthSession.AccountID the same way.
        /// </summary>
        readonly IMD5Hasher _hasher;

        /// <summary>
        /// Supplies the channel manager and the ConsiderAssetComplete threshold; stays null until
        /// Initialise has run.
        /// </summary>
        IZenvimexSetupBundle _setupBundle;

        /// <summary>
        /// Set only after CreateTableAsync succeeds, so a failed creation is retried on the next
        /// call.
        /// </summary>
        public bool _isInitialised;

        public AsyncLock _asyncLock;
        public ZenvimexLocalContinueWatchingService(IZenvimexAuthenticationSession authSession, IMvxMessenger hub, IZenvimexAPIService api, IMD5Hasher hasher)
            : base(api, authSession, hub)
        {
            _asyncLock = new AsyncLock();
            this._hasher = hasher;
            _isInitialised = false;
        }

        /// <summary>
        /// Refreshes the setup bundle when it is null or Expired, then makes sure the table exists;
        /// InitialiseDbConnectionAsync alone leaves the bundle untouched.
        /// </summary>
        async Task Initialise()
        {
            if(this._setupBundle == null || this._setupBundle.Expired)
                this._setupBundle = (IZenvimexSetupBundle)await ZenvimexApi.FetchSetupBundleAsync();

            await InitialiseDbConnectionAsync();
        }

        /// <summary>
        /// Returns a fresh connection on every call; the lock makes concurrent first callers wait
        /// so table creation runs once and the flag is read and set consistently.
        /// </summary>
        async Task<SQLiteAsyncConnection> InitialiseDbConnectionAsync()
        {
            SQLiteAsyncConnection conn;
            using (await _asyncLock.LockAsync())
            {
                conn = await GetAsyncConnectionToWatchListDB();
                if (_isInitialised == false)
                {
                    await conn.CreateTableAsync<CompletionRecord>();
                    _isInitialised = true;
                }
            }
            return conn;
        }


        /// <summary>
        /// Returns null when IsContentSupported rejects the asset, and callers then treat the save
        /// as failed. Image choice: movies use LandscapeImage, other types prefer Image then
        /// LandscapeImage, and a null result falls back to Image, PortraitImage, then the channel's
        /// large image. For example, a movie with only a portrait image ends up with PortraitImage.
        /// </summary>
        async Task<CompletionRecord> CreateCompletionRecordAsset(AssetBase asset, double completion = 0, int duration = 0)
        {
            await Initialise();

            Channel channel = this._setupBundle.ChannelManager.GetChannelForAsset(asset);
            
            if (!this.IsContentSupported(asset, channel))
                return null;

            var channelImage = channel?.LargeImage;
            ImageInfo assetImage;
            if ( asset.ContentType == ContentItemType.MOVIE )
                assetImage = asset.LandscapeImage;
            else
                assetImage = asset.Image ?? asset.LandscapeImage;

            if (assetImage == null)
                assetImage = asset.Image ?? asset.PortraitImage ?? channelImage;

            ImageInfo image = assetImage;

            // The XML form is stored in RawAsset and parsed back by every read method to rebuild
            // the asset.
            var rawAssetXElement = new AssetBase().Convert(asset, typeof(XElement), null, null) as XElement;

            // Id is derived from AccountId and AssetId, so saving the same asset again for the
            // same account replaces the earlier row through InsertOrReplaceAsync. Live events are
            // stored as LINEAR, and LastModified set to now drives newest-first ordering.
            return new CompletionRecord
            {
                AccountId = _hasher.ToHashedHexString(AuthSession.AccountID),
                AssetId = asset.Id,
                ShowId = asset.ShowId,
                ChannelId = asset.ChannelId ?? channel?.ChannelId,
                ExpiresAt = asset.ExpiresAt,
                ChannelCode = asset.ChannelCode ?? channel?.Code,
                IsLinear = asset.isLiveEvent,
                Title = asset.Title,
                Rating = asset.Rating,
                FreeAsset = asset.FreeAssetState,
                ImageSource = image == null ? 0 : image.ImageSource.Provider(),
                ImageUrl = image?.ImageUrl,
                EpisodeNumber = asset.EpisodeNumber,
                SeasonNumber = asset.SeasonNumber,
                ContentType = asset.isLiveEvent ? ContentItemType.LINEAR : asset.ContentType,
                LastModified = DateTime.UtcNow,
                Completion = completion,
                Duration = asset.Duration,
                RawAsset = rawAssetXElement.ToString(),
            };
        }

        /// <summary>
        /// Counts only non-linear rows whose expiry, in seconds since the epoch, is below now;
        /// linear rows never count. A row expiring at epoch+100s is matched once now is epoch+101s.
        /// </summary>
        public override async Task<bool> IsCleaningRequired()
        {
            var conn = await InitialiseDbConnectionAsync();
            string query = String.Format("SELECT * FROM {0} WHERE isLinear={1} AND expiryEpochInt < ?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION, 0);
            DebugSQL(query);
            var ret = await conn.QueryAsync<CompletionRecord>(query, (DateTime.UtcNow - DateTimeExtensions.Epoch()).TotalSeconds);
            return ret != null && ret.Count() > 0;

        }

        /// <summary>
        /// Deletes with the same condition as IsCleaningRequired; any non-negative row count,
        /// including zero, is reported as success.
        /// </summary>
        public override async Task<bool> ClearExpiredAssetsAsync()
        {
            var conn = await InitialiseDbConnectionAsync();
            string query = String.Format("DELETE FROM {0} WHERE isLinear={1} AND expiryEpochInt < ?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION, 0);
            DebugSQL(query);
            var ret = await conn.ExecuteAsync(query, (DateTime.UtcNow - DateTimeExtensions.Epoch()).TotalSeconds);
            return ret >= 0; //Number of rows depends on contents of DB - this could be zero!
       
        }
        /// <summary>
        /// Removes this account's rows for the given channels. One "?" placeholder is generated per
        /// id so the ids are bound as parameters: ["a","b"] gives "IN (?,?)" with arguments
        /// [hashedAccount, "a", "b"]. An empty array returns before any query runs.
        /// </summary>
        public override async Task InvalidateChannelList(string[] channelIds)
        {
            //Process only if live tv support is enabled
            if (!this.IsSupported(ContinueWatchingContentSource.LIVE_FTA))
                return;
            if (!channelIds.Any())
                return;

            
            var conn = await InitialiseDbConnectionAsync();
            string query = String.Format("DELETE FROM {0} WHERE accountId=? AND channelId IN ({1})", COMPLETIONRECORD_TABLE_NAME_AND_VERSION, String.Join(",", channelIds.Select(x => "?")));
            var args = new object[] { _hasher.ToHashedHexString(AuthSession.AccountID) }.Concat(channelIds).ToArray();
            DebugSQL(query);
            await conn.ExecuteAsync(query, args);

        }

        /// <summary>
        /// Returns false when signed out, for a null asset, or when no record is built (rows stays
        /// -1). Unlike UpdateCompletionAsync it neither checks CatalogEnabled nor publishes
        /// messages.
        /// </summary>
        public override async Task<bool> SaveAsset(AssetBase asset, double completion)
        {
            if (!AuthSession.IsAuthenticated)
                return false;

            if (asset == null)
                return false;

            var conn = await InitialiseDbConnectionAsync();
            CompletionRecord completionRecord = await CreateCompletionRecordAsset(asset, completion);

            var rows = -1;
            if (completionRecord != null)
                rows = await conn.InsertOrReplaceAsync(completionRecord);

            return rows >= 0;
        }

        /// <summary>
        /// Looks up the stored TV_SHOW row for the asset's show and rebuilds the show asset, with
        /// its episode tree, from that row's XML. Returns null when signed out, when there is no
        /// ShowId, or when no row is found.
        /// </summary>
        public override async Task<AssetBase> FetchShowAsset(AssetBase asset)
        {
            // Only fetch show records if the user is logged in
            if (!AuthSession.IsAuthenticated)
                return null;

            if (asset == null)
                return null;
            if (string.IsNullOrEmpty(asset.ShowId))
                return null;

            var conn = await InitialiseDbConnectionAsync();
            string query = String.Format("SELECT * FROM {0} WHERE contentType=? AND  accountId=? AND showId =?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION);

            var records = await conn.QueryAsync<CompletionRecord>(query, (int)ContentItemType.TV_SHOW, _hasher.ToHashedHexString(AuthSession.AccountID), asset.ShowId);

            AssetBase ret = null;
            if (records != null && records.Count() > 0)
            {
                CompletionRecord found = records.FirstOrDefault(x => { return x.ShowId == asset.ShowId && x.ContentType == ContentItemType.TV_SHOW; });

                if (found != null && found.RawAsset != null)
                {
                    XDocument parentNode = XDocument.Parse(found.RawAsset);
                    ret = new AssetBase().Convert(parentNode.Root, typeof(XElement), null, null) as AssetBase;
                }

            }
            return ret;
        }

        /// <summary>
        /// Uses the stored show to find the episode after previousAsset.Id, then returns it only if
        /// this account also has a stored row for that episode. An unwatched next episode therefore
        /// yields null, and a returned asset comes from stored XML.
        /// </summary>
        public override async Task<AssetBase> GetNextEpisode(AssetBase previousAsset)
        {
            if (previousAsset == null)
                return null;

            var nextAsset = await this.FetchShowAsset(previousAsset);
            string nextAssetId = "";

            if (nextAsset != null)
            {
                var nextEpisodeAsset = GetNextEpisodeAsset(nextAsset, previousAsset.Id);

                if (nextEpisodeAsset != null)
                    nextAssetId = nextEpisodeAsset.Id;
            }

            if (!String.IsNullOrEmpty(nextAssetId) && !String.IsNullOrEmpty(previousAsset.ShowId))
            {
                var conn = await InitialiseDbConnectionAsync();
                string query = String.Format("SELECT * FROM {0} WHERE assetId=? AND  accountId=? AND showId =?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION);

                DebugSQL(query);
                var entries = await conn.QueryAsync<CompletionRecord>(query, nextAssetId, _hasher.ToHashedHexString(AuthSession.AccountID), previousAsset.ShowId);
                var nextEpisodeRecord = entries.Where(x => { return x.ShowId == previousAsset.ShowId && x.AssetId == nextAssetId; }).FirstOrDefault();

                if (nextEpisodeRecord != null)
                {
                    var doc = XDocument.Parse(nextEpisodeRecord.RawAsset);
                    if (doc != null)
                    {
                        XElement rawAssetElement = doc.Root;
                        return new AssetBase().Convert(rawAssetElement, typeof(XElement), null, null) as AssetBase;
                    }
                }

            }
            return null;

        }

        /// <summary>
        /// Requires a signed-in user and CatalogEnabled. A failing insert is swallowed and leaves
        /// status at -1, so the method returns false and publishes nothing.
        /// </summary>
        public override async Task<bool> UpdateCompletionAsync(AssetBase asset, double completion)
        {
            // Only save to the database if the user is logged in
            if (!AuthSession.IsAuthenticated)
                return false;

            if (asset == null)
                return false;

            if (!asset.CatalogEnabled)
                return false;

            var conn = await InitialiseDbConnectionAsync();

            CompletionRecord completionRecord = await CreateCompletionRecordAsset(asset, completion, asset.Duration);
            var status = -1;

            if (completionRecord != null)
            {
                try
                {
                    status = await conn.InsertOrReplaceAsync(completionRecord);
                }
                catch (Exception)
                {
                }
            }
         
            // On success a catalog-change message is sent for the live or the on-demand carousel,
            // matching the record's IsLinear, followed by the completion notification.
            if (status >= 0)
            {
                //Notify of response
                ContinueWatchingCompletionRecord notifiedRecord = new ContinueWatchingCompletionRecord()
                {
                    AssetId = completionRecord.AssetId,
                    ShowId = completionRecord.ShowId,
                    Completion = completion,
                    RawAsset = completionRecord.RawAsset,
                };
               


                if (completionRecord.IsLinear)
                {
                    MessageHub.Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.LIVE_INT_CONTINUE_WATCHING, PhxCatalogChangeReason.CONTENT));
                }
                else
                {
                    MessageHub.Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING, PhxCatalogChangeReason.CONTENT));
                }

                await SendContinueWatchingCompletionMessage(notifiedRecord);
            }

            // Live and linear assets become LastWatchedChannel even when the record was not saved.
            if (asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR)
            {
                asset.LastUpdate = DateTime.Now;
                this.LastWatchedChannel = asset;
            }
            return status >= 0;
        }

        /// <summary>
        /// Builds a carousel list, newest first, limited to limit items after de-duplication.
        /// On-demand rows are kept only if they are episodes or movies with completion from 0 up
        /// to, but not including, ConsiderAssetComplete.
        /// </summary>
        public virtual async Task<ObservableCollection<AssetBase>> GetRecentlyWatchedItemsAsync(bool isLinear, int limit)
        {   await Initialise();
            // The third format argument is never used by the format string. Rows are newest first,
            // so UniqueBy keeps the most recent record for each show, standalone asset or channel.
            string query = String.Format("SELECT * FROM {0} WHERE isLinear={1} AND accountId=? ORDER BY lastModifiedSinceEpoch DESC", COMPLETIONRECORD_TABLE_NAME_AND_VERSION, isLinear ? 1 : 0, isLinear ? "channelCode" : "showId");
            var session = await InitialiseDbConnectionAsync();
            DebugSQL(query);
            
            
            var fullList = (await session.QueryAsync<CompletionRecord>(query, _hasher.ToHashedHexString(AuthSession.AccountID)))
                .Where(x =>
                {
                    if (!isLinear)
                    {
                        //Only populate MOVIEs and EPISODEs that are
                        //not complete based on the completion setting. eg if complete means
                        //the user has watched >92% of the content
                        bool consideredComplete = x.Completion >= 0 && x.Completion < this._setupBundle.ConsiderAssetComplete;
                        bool carouselContent = (x.ContentType == ContentItemType.TV_EPISODE || x.ContentType == ContentItemType.MOVIE);
                        // With a threshold of 0.92, an episode at 0.5 is kept and one at 0.95
                        // dropped; a movie at exactly 0 is also dropped because movies need some
                        // progress.
                        if(x.ContentType == ContentItemType.MOVIE)
                        {
                            return consideredComplete && carouselContent && x.Completion >= 0.0000001;
                        }

                        return consideredComplete && carouselContent;

                    }

                    // Linear rows bypass the completion filter entirely.
                    return true;
                })
                .UniqueBy(x => { return isLinear ? x.ChannelCode : (string.IsNullOrEmpty(x.ShowId) ? x.AssetId : x.ShowId); })
                .Take(limit).ToArray();

            var assets = new ObservableCollection<AssetBase>();
            // Each row is rebuilt from its XML; LastUpdate takes the row's time in local time, and
            // linear items are forced to LINEAR whatever type their XML holds.
            assets.UpdateProperties(fullList.Select(x =>
            {
               
                var objMap = new AssetBase().Convert(XDocument.Parse(x.RawAsset).Root, typeof(XElement), null, null) as AssetBase;
                objMap.LastUpdate = x.LastModified.ToLocalTime();

                if (isLinear)
                    objMap.ContentType = ContentItemType.LINEAR;
                return objMap;
            }).ToArray());
            
            // The newest linear item becomes LastWatchedChannel, or null when the list is empty.
            if (isLinear)
                this.LastWatchedChannel = assets.FirstOrDefault();
            return assets;
        }

        /// <summary>
        /// Only the two continue-watching catalog types produce items; any other type returns an
        /// empty list.
        /// </summary>
        public override async Task<List<AssetBase>> FetchCatalogData(PhxCatalogType catalogType, Uri source, int limit)
        {
            var ret = new List<AssetBase>();
            switch (catalogType)
            {
                case PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING:
                    ret = (await this.GetRecentlyWatchedItemsAsync(false, limit)).ToList();
                    break;
                case PhxCatalogType.LIVE_INT_CONTINUE_WATCHING:
                    ret = (await this.GetRecentlyWatchedItemsAsync(true, limit)).ToList();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Looks the row up by primary key, built the same way as CompletionRecord.Id (hashed
        /// account, ":", asset id). Returns 0 for a null or catalog-disabled asset, or when no row
        /// exists.
        /// </summary>
        public override async Task<double> CompletionForAssetAsync(AssetBase asset)
        {
            if (asset == null)
                return 0;

            if (!asset.CatalogEnabled)
                return 0;

            string query = String.Format("SELECT * FROM {0} WHERE pk_id=?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION);
            var session = await InitialiseDbConnectionAsync();
            DebugSQL(query);
            CompletionRecord record = (await session.QueryAsync<CompletionRecord>(query, _hasher.ToHashedHexString(AuthSession.AccountID) + ":" + asset.Id)).FirstOrDefault();

            double ret = 0;
            if (record != null)
            {
                ret = record.Completion;
            }

            return ret;
        }

        /// <summary>
        /// Picks the show's furthest stored episode and returns it if unfinished, otherwise the
        /// episode after it. Returns null for non-show assets, when nothing is stored, or when the
        /// id is not in the show's tree.
        /// </summary>
        public override async Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset)
        {
            // Only allow show assets to be checked
            if (string.IsNullOrEmpty(asset.ShowId))
                return null;

            if (asset.ContentType != ContentItemType.TV_SHOW)
                return null;

            await Initialise();
            string query = String.Format("SELECT * FROM {0} WHERE showId=? AND accountID=?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION);
            var session = await InitialiseDbConnectionAsync();
            DebugSQL(query);
            var entries = await session.QueryAsync<CompletionRecord>(query, asset.ShowId, _hasher.ToHashedHexString(AuthSession.AccountID));

            // Orders by season*10000+episode, so S2E3 (20003) sorts after S1E15 (10015); the order
            // holds while episode numbers stay below 10000.
            entries.Sort((CompletionRecord x, CompletionRecord y) => { return ((x.SeasonNumber * 10000) + x.EpisodeNumber).CompareTo((y.SeasonNumber * 10000) + y.EpisodeNumber); });

            CompletionRecord nextEpisodeRecord = entries.LastOrDefault();

            AssetBase nextAsset = null;
            // Flatten the entire tree into a simple list to speed up subsequent lookup by Id
            IEnumerable<AssetBase> entriesFlattened = asset.FlattenToListOfAssets();

            if (nextEpisodeRecord != null)
            {
                // Below the threshold the same episode is resumed, taken from the caller's tree
                // rather than the stored XML.
                if (nextEpisodeRecord.Completion < this._setupBundle.ConsiderAssetComplete)
                {
                    nextAsset = entriesFlattened.FirstOrDefault(x => x.Id == nextEpisodeRecord.AssetId);
                }
                else
                {
                    nextAsset = GetNextEpisodeAsset(asset, nextEpisodeRecord.AssetId);
                }
            }

            return nextAsset;
        }

        /// <summary>
        /// Copies each stored completion onto the matching asset in the show's flattened tree and
        /// returns the same object, changed in place. Assets without a row keep their current
        /// Completion, and empty or catalog-disabled shows are returned unchanged.
        /// </summary>
        public override async Task<AssetBase> UpdateProgressCompletionForShowAsset(AssetBase showAsset)
        {
            if (showAsset == null)
                return showAsset;

            if(!showAsset.CatalogEnabled)
                return showAsset;

            if (showAsset.ChildAssets == null || showAsset.ChildAssets.Count == 0)
                return showAsset;

            string query = String.Format("SELECT * FROM {0} WHERE showId=? AND accountID=?", COMPLETIONRECORD_TABLE_NAME_AND_VERSION);
            var session = await InitialiseDbConnectionAsync();
            DebugSQL(query);
            var entries = await session.QueryAsync<CompletionRecord>(query, showAsset.ShowId, _hasher.ToHashedHexString(AuthSession.AccountID));

            if (entries != null && entries.Count != 0)
            {
                List<AssetBase> childListFlat = showAsset.FlattenToListOfAssets().ToList();
                foreach (var item in childListFlat)
                {
                    CompletionRecord record = entries.FirstOrDefault(x => { return x.AssetId == item.Id; });

                    if (record != null)
                    {
                        item.Completion = record.Completion;
                    }
                }


            }
            return showAsset;
        }


        void DebugSQL(string query)
        {
        }


        /// <summary>
        /// The database lives as watchlist.db in the settings folder; OpenIfExists keeps existing
        /// data across launches.
        /// </summary>
        async Task<string> GetWatchListDBPath()
        {
            var folder = PCLStorageUtils.GetOrCreateSettingsFolder();
            var file = await folder.CreateFileAsync("watchlist.db", CreationCollisionOption.OpenIfExists);

            return file.Path;

        }

        async Task<SQLiteAsyncConnection> GetAsyncConnectionToWatchListDB()
        {
            return new SQLiteAsyncConnection(await GetWatchListDBPath());
        }
     
        /// <summary>
        /// Column names here must match the names written into the raw SQL strings above.
        /// </summary>
        [Table(COMPLETIONRECORD_TABLE_NAME_AND_VERSION)]
        public class CompletionRecord
        {
          
            /// <summary>
            /// Computed on first read from AccountId and AssetId and then cached, so both must be
            /// set before Id is first read. The setter lets SQLite assign the stored key when
            /// loading rows.
            /// </summary>
            [PrimaryKey]
            [Column("pk_id")]
            public String Id
            {
                get
                {
                    if (_id == null)
                        this._id = AccountId + ":" + AssetId;
                    return this._id;
                }
                set
                {
                    this._id = value;
                }
            }

            String _id;

            [Column("accountId")]
            public String AccountId { get; set; }

            [Column("assetId")]
            public String AssetId { get; set; }
            [Column("showId")]
            public String ShowId { get; set; }
            [Column("title")]
            public String Title { get; set; }
            [Column("imageSource")]
            public int ImageSource { get; set; }
            [Column("imageUrl")]
            public string ImageUrl { get; set; }
            [Column("channelCode")]
            public String ChannelCode { get; set; }
            [Column("channelId")]
            public String ChannelId { get; set; }
            [Column("episodeNumber")]
            public Int32 EpisodeNumber { get; set; }
            [Column("seasonNumber")]
            public Int32 SeasonNumber { get; set; }
            [Column("freeAsset")]
            public AssetFreeState FreeAsset { get; set; }
            [Column("rating")]
            public ClassificationCategory Rating { get; set; }
            [Column("contentType")]
            public ContentItemType ContentType { get; set; }
            [Column("isLinear")]
            public Boolean IsLinear { get; set; }
            [Column("completion")]
            public double Completion { get; set; }

            /// <summary>
            /// Stored as seconds since the epoch so SQL can compare it directly with the bound
            /// current time.
            /// </summary>
            [Column("expiryEpochInt")]
            public double ExpiryInt { get; set; }

            [Ignore]
            public DateTime ExpiresAt
            {
                get { return DateTimeExtensions.Epoch().AddSeconds(this.ExpiryInt); }
                // Converts to UTC before storing; a value 90 seconds after the epoch is stored as
                // 90.
                set { this.ExpiryInt = (value.ToUniversalTime() - DateTimeExtensions.Epoch()).TotalSeconds; }
            }

            /// <summary>
            /// The column GetRecentlyWatchedItemsAsync sorts on for newest-first ordering.
            /// </summary>
            [Column("lastModifiedSinceEpoch")]
            public double LastModifiedSecondsSinceEpoch { get; set; }

            [Column("duration")]
            public int Duration { get; set; }

            /// <summary>
            /// Full asset XML produced by AssetBase.Convert, parsed back by every read.
            /// </summary>
            [Column("backingAsset")]
            public string RawAsset { get; set; }
            [Ignore]
            public DateTime LastModified
            {
                get { return DateTimeExtensions.Epoch().AddSeconds(this.LastModifiedSecondsSinceEpoch); }
                set { this.LastModifiedSecondsSinceEpoch = (value.ToUniversalTime() - DateTimeExtensions.Epoch()).TotalSeconds; }
            }

            /// <summary>
            /// For debugging purposes when verifying states - follows <see cref="LastModified"/> type convention for DateTime stamps
            /// </summary>
            /// <returns>The string.</returns>
            public override string ToString()
            {
                return $"[CompletionRecord: Id={this.Id}, AccountId={this.AccountId}, AssetId={this.AssetId}, Title={this.Title}, ChannelCode={this.ChannelCode}, ChannelId={this.ChannelId}, EpisodeNumber={this.EpisodeNumber}, SeasonNumber={this.SeasonNumber}, Rating={this.Rating}, ContentType={this.ContentType}, IsLinear={this.IsLinear}, Completion={this.Completion}, LastModified={this.LastModified}, Duration={this.Duration}, ExpiresAt={this.ExpiresAt}]";
            }


        }

        /// <summary>
        /// Loads the setup bundle and table at start, then purges expired on-demand rows.
        /// </summary>
        public async override Task OnApplicationStartAsync()
        {
            await Initialise();
            await this.ClearExpiredAssetsAsync();
        }
    }
}
