/*
 * Declares the contracts of the Zenvimex core with no implementation: a login focus enum,
 * credentials and a result type for kicking a device off, configuration and API contracts for
 * content discovery, IQ device actions, a converter from assets to carousel tiles, and the
 * continue-watching flags, consumer and service. The continue-watching and discovery contracts
 * build on base interfaces from Phoenix.Core and the player session consumer. Every member is
 * abstract, so behaviour, state and call order are left to the implementations.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Newtonsoft.Json.Linq;
using Phoenix.Core.Carousels;
using SQLite;
using MvvmCross.Core.ViewModels;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.IoC;
using System.Reactive.Linq;
using Phoenix.Core.Authentication;
using Plugin.AzurePushNotification.Abstractions;
using System.Collections.Concurrent;
using MvvmCross.Platform;
using Polly;
using MvvmCross.Core.Navigation;
using System.Net.Http;
using Zenvimex.Core.Services;
using Akavache;
using Zenvimex.Core.ViewModels.Player.v2;
using Zenvimex.Core.ViewModels.Player;
using OBSAFEN;
using MvvmCross.Plugins.Messenger;
using Zenvimex.Core.ViewModels;
using Newtonsoft.Json.Serialization;
using MvvmCross.Platform.Core;

namespace Zenvimex.Core
{
    public enum FocusField
    {
        /// <summary>
        /// With no explicit values, NONE, PASSWORD and USERNAME take 0, 1 and 2, so
        /// default(FocusField) is NONE.
        /// </summary>
        NONE,
        PASSWORD,
        USERNAME,

        // The names the Go app's login view uses.
        None = NONE,
        /// <summary>
        /// Each PascalCase member aliases the uppercase member with the same value, so Password ==
        /// PASSWORD; ToString on such a value may give either name.
        /// </summary>
        Password = PASSWORD,
        Username = USERNAME
    }

    /// <summary>
    /// Adds a settable device entry to the base credentials, so one credentials object carries both
    /// the login data and the device chosen for removal.
    /// </summary>
    public interface IZenvimexAuthenticationCredentials : IAuthenticationCredentials
    {
        IDeviceInfo DeviceToKickOff { get; set; }
    }

    /// <summary>
    /// Besides the base result, exposes the device list, an integer count of remaining
    /// registrations and the operation type and message as plain strings.
    /// </summary>
    public interface IZenvimexDeviceKickoffResult : IResult
    {
        List<IDeviceInfo> Devices { get; }

        int RemainingRegistrations { get; }

        string OperationType { get; }

        string OperationMessage { get; }
    }

    public interface IZenvimexContentDiscoveryConfig
    {
        string Product { get; }

        string DOpt { get; }

        ClassificationCategory DPG { get; }

        /// <summary>
        /// Unlike the fixed DOpt property, this gives a value chosen per ContentItemType.
        /// </summary>
        string ContentTypeDOpt(ContentItemType contentType);

        string AutoSuggestRID { get; }

        string UserListProduct { get; }
    }

    public interface IZenvimexContentDiscoveryDataService
    {
        string HWID();

        string FXID();

        string AID();

        string LID();

        string IDM();
    }

    /// <summary>
    /// Extends the data service, so any API implementation must also supply the five identifier
    /// strings declared there.
    /// </summary>
    public interface IZenvimexContentDiscoveryAPIService : IZenvimexContentDiscoveryDataService
    {
        Task<List<AssetBase>> FetchOtherEpisodesForLive(string programId);

        Task<List<AssetBase>> FetchOtherSeasonsForLive(string programId);

        /// <summary>
        /// isBlocked defaults to true, so a call that omits it passes true.
        /// </summary>
        Task<List<AssetBase>> FetchYmalAssets(string programId, bool isBlocked = true);

        Task<List<AssetBase>> FetchDiscoveryAssets(Uri RID);

        Task<AssetBase> FetchDiscoveryImageForEventID(string eventID);

        Task<IAutoSuggestResult> FetchAutosuggestTerms(string startsWith);

        Task<Dictionary<SearchResultCategory, ISearchResultRecord>> FetchSearchResults(SearchTerm searchTerm);

        Task<List<AssetBase>> FetchPopularSearch();

        /// <summary>
        /// The Post methods return void, so callers cannot await them or see whether the post
        /// succeeded.
        /// </summary>
        void PostImplicitEvent(string programId, CD_ACTION_TYPE type, string channelTag, string queryId);

        void PostAutoSuggestEvent(string programId, int index, string searchQuery, string term, string field);

        void PostStartedViewEvent(string programId, 
                                         CD_ACTION_TYPE type, 
                                         string channelTag, 
                                         System.DateTime startTime, 
                                         int contentDuration, 
                                         TimeSpan StartPosition, 
                                         DateTime EPGStartTime,
                                         string adType, 
                                         string queryId);

        /// <summary>
        /// Takes the same data as the started-view event plus viewedDuration and an EndPosition, so
        /// a span of viewing can be reported.
        /// </summary>
        void PostProgressViewEvent(string programId, 
                                          CD_ACTION_TYPE type, 
                                          string channelTag, 
                                          System.DateTime startTime, 
                                          int contentDuration, 
                                          int viewedDuration, 
                                          TimeSpan StartPosition, 
                                          TimeSpan EndPosition, 
                                          DateTime EPGStartTime,
                                          string adType, 
                                          string queryId);
    }

    public interface IZenvimexIQService
    {
        Task<List<CIQDevice>> FetchListOfIQDevices();
        /// <summary>
        /// Both IQ actions take a target device and an event ID and report the outcome only as a
        /// bool.
        /// </summary>
        Task<bool> PerformChannelChange(CIQDevice targetDevice, string eventID);
        Task<bool> PerformRecord(CIQDevice targetDevice, string eventID);
    }

    /// <summary>
    /// Both With methods return the converter interface, so setup can be chained, as in
    /// converter.WithSetupBundle(bundle).WithCancellationToken(token).
    /// </summary>
    public interface IAssetBaseToCarouselTileViewModelConverter : IMvxValueConverter<List<AssetBase>, ObservableCollection<CarouselTileViewModel>>
    {
        IAssetBaseToCarouselTileViewModelConverter WithSetupBundle(IZenvimexSetupBundle setupBundle);
        IAssetBaseToCarouselTileViewModelConverter WithCancellationToken(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Each member is its own bit, UNKNOWN 1, VOD 2, LIVE_IP 4, LIVE_FTA 8, so sources combine; VOD
    /// | LIVE_IP is 6. No member is zero, so default(ContinueWatchingContentSource) has no name.
    /// </summary>
    [Flags]
    public enum ContinueWatchingContentSource
    {
        UNKNOWN = 1 << 0,
        VOD = 1 << 1,
        LIVE_IP = 1 << 2,
        LIVE_FTA = 1 << 3
    }

    public interface IContinueWatchingConsumer : IZenvimexAssetPlayerSessionConsumer
    {
        Task<bool> StoreNextEpisodeForAsset(AssetBase asset);
    }

    /// <summary>
    /// Through its base interface the service also receives the application lifecycle callbacks.
    /// </summary>
    public interface IContinueWatchingService : IApplicationLifecycleCallbacks
    {
        Task<bool> IsCleaningRequired();

        Task<bool> ClearExpiredAssetsAsync();

        bool IsSupported(ContinueWatchingContentSource source);

        /// <summary>
        /// Restricts the service to only handle a single type of content source.
        /// </summary>
        /// <returns>The content source.</returns>
        /// <param name="source">The content source that you wich to specify.</param>
        IContinueWatchingService WithContentSource(ContinueWatchingContentSource source);

        /// <summary>
        /// Takes an array, so several channels are invalidated in one call.
        /// </summary>
        Task InvalidateChannelList(string[] channelIds);

        Task RefreshAsync();

        Task<AssetBase> GetLastWatchedChannel();

        Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset);

        /// <summary>
        /// Completion is a double, and the returned bool gives the outcome of the update.
        /// </summary>
        Task<bool> UpdateCompletionAsync(AssetBase asset, double completion);

        Task<double> CompletionForAssetAsync(AssetBase asset);

        Task<AssetBase> GetNextEpisode(AssetBase previousAsset);

        Task<bool> CalculateAndStoreNextEpisode(AssetBase currentAsset);

        Task<AssetBase> FetchShowAsset(AssetBase asset);

        Task<AssetBase> UpdateProgressCompletionForShowAsset(AssetBase showAsset);

        /// <summary>
        /// The catalog type, the source Uri and an integer limit are passed straight to the
        /// implementation.
        /// </summary>
        Task<List<AssetBase>> FetchCatalogData(PhxCatalogType catalogType, Uri source, int limit);
    }
}
