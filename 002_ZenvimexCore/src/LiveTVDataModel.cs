/*
 * Turns a parsed live-TV XML document into genre filters and channel view models for data binding.
 * Convert first reads genreGroup elements into unselected filter selections. It then blocks on the
 * API service for the setup bundle, whose channel manager supplies each channel's large image and
 * whose no-listings text fills each description. Each liveChannel element becomes a
 * LiveTVChannelItem with placeholder schedule times, and the root's regionCode is read last. The
 * bundle fills its own properties and returns itself, so one instance holds the result of its
 * latest successful call, and any exception yields null instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Acts as both the converter and its own result type: Convert writes into this instance's
    /// properties and hands back the same object.
    /// </summary>
    public class ZenvimexLiveTVBundle : IMvxValueConverter<XElement, ZenvimexLiveTVBundle>
    {
        // Filter that returns FTA channels only
        public static string FTA_ONLY_FILTER = "9999999";

        /// <summary>
        /// Untyped converter entry point; any value that is not an XElement arrives as null and
        /// ends in the catch below, which returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value as XElement, targetType, parameter, culture);
        }

        /// <summary>
        /// Only Convert assigns these; they are null until it runs, and each call replaces the
        /// lists rather than appending to them.
        /// </summary>
        public List<LiveTVChannelItem> LiveChannelItems { get; private set; }
        public List<Selection<string>> LiveTVItemsFilter { get; private set; }
        public string RegionCode { get; private set; }

        /// <summary>
        /// This is called when the endpoint has successfully retrieved and parse the bytes that corresponds to this structure.
        /// </summary>
        /// <param name="value">The parsed xml bytes.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter passed in during the creation of the endpoint. This is null</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public ZenvimexLiveTVBundle Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any failure, including a missing channel or setup fetch error, returns null, as no
            // answer does, so callers can tell that it failed.
            try
            {
                // Descendants searches the whole subtree, so genreGroup elements are picked up at
                // any depth, in document order.
                var genreItems = value.Descendants("genreGroup");
                // Assigned before any channel work, so if a later step throws, these filters stay
                // on the instance even though Convert returns null.
                LiveTVItemsFilter = new List<Selection<string>>();

                foreach (XElement genreItemElement in genreItems)
                {
                    string title = genreItemElement.Attribute("title").ValueOrDefault("");
                    string data = genreItemElement.Attribute("data").ValueOrDefault("");

                    // Identifier carries the raw data attribute, while Title wraps the display
                    // text.
                    LiveTVItemsFilter.Add(new Selection<string>
                    {
                        Title = new PhxFormattedText(title),
                        Selected = false,
                        Identifier = data
                    });
                }

                // Channel data
                var fetcher = Mvx.Resolve<IZenvimexAPIService>();
                // Result blocks the calling thread until the fetch finishes. A faulted fetch
                // surfaces as an AggregateException, and a bundle of another type fails the cast;
                // both land in the catch.
                var setupBundle = (ZenvimexSetupBundle)fetcher.FetchSetupBundleAsync().Result;
                var channelManager = setupBundle.ChannelManager;

                LiveChannelItems = new List<LiveTVChannelItem>();

                // Channels without an order are numbered above 9000 so they come after ordered ones
                int orderSequence = 9000;

                foreach (XElement liveChannelElement in value.Descendants("liveChannel"))
                {
                    string id = liveChannelElement.Attribute("id").ValueOrDefault("");
                    string title = liveChannelElement.Attribute("title").ValueOrDefault("");
                    string channelCode = liveChannelElement.Attribute("channelCode").ValueOrDefault("");
                    string channelId = liveChannelElement.Attribute("channelId").ValueOrDefault("");
                    bool isDefault = liveChannelElement.Attribute("default").ValueOrDefault(false);
                    // The argument is evaluated before the call, so orderSequence advances for
                    // every channel, ordered or not. For example, if the first two channels carry
                    // orders 1 and 2 and the third has none, the third gets 9003, not 9001.
                    int orderInt = liveChannelElement.Attribute("order").ValueOrDefault(++orderSequence);
                    bool isFree = liveChannelElement.Attribute("free").ValueOrDefault(false);

                    // If this lookup or its LargeImage access throws, the whole conversion returns
                    // null, not just this channel.
                    ImageInfo image = channelManager.GetChannelWithChannelId(channelId).LargeImage;

                    bool isFTA = liveChannelElement.Attribute("isFTA").ValueOrDefault(false);
                    string LCN = liveChannelElement.Attribute("LCN").ValueOrDefault("");
                    string slotNumber = liveChannelElement.Attribute("slotNumber").ValueOrDefault("");

                    // Each item gets a half-hour window starting at conversion time and zero
                    // progress; converted at 20:00, it runs from 20:00 to 20:30.
                    var newItem = new LiveTVChannelItem
                    {
                        Id = id,
                        Order = orderInt,
                        Image = image,
                        Title = title,
                        ChannelCode = channelCode,
                        ChannelId = channelId,

                        IsDefault = isDefault,
                        IsFree = isFree,
                        Description = setupBundle.NoEPGListingsText,

                        // Dummy Data
                        StartsAt = DateTime.Now,
                        EndsAt = DateTime.Now + new TimeSpan(0, 30, 0),
                        Progress = 0.0f,
                        IsFTA = isFTA,
                        LCN = LCN,
                        SlotNumber = slotNumber
                    };
                    LiveChannelItems.Add(newItem);
                }

                // Read from the root element itself rather than a descendant, and reached only
                // once every channel has converted.
                RegionCode = value.Attribute("regionCode").ValueOrDefault("");
            }
            catch (Exception)
            {
                return null;
            }

            // Each success returns this same instance, so a caller holding an earlier result sees
            // the new data after another Convert.
            return this;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Properties with backing fields go through SetProperty, which raises a change notification
    /// when the value changes. Source, Asset, Order, IsFree, IsDefault, IsFTA, LCN and SlotNumber
    /// are plain auto-properties that notify nothing, so bound views won't refresh when they change
    /// later.
    /// </summary>
    public class LiveTVChannelItem : MvxViewModel
    {
        private string _id;
        private RemoteRecordStatus _remoteRecordStatus;
        private ImageInfo _image;
        private string _title;
        private bool _showKeyIcon;
        private ClassificationCategory _parentalRating;
        private DateTime _startsAt;
        private string _startsAtText;
        private DateTime _endsAt;
        private string _endsAtText;
        private float _progress;
        private string _description;
        private string _ratingAdvice;
        private IFormattedText _subTitle;
        private string _genre;
        private IFormattedText _durationAndSize;
        private bool _isExpanded;
        private LoadingState _epgLoadState;
        private string _channelCode;
        private string _channelId;
        private bool _showHDIcon;
        private bool _showCCIcon;

        public LiveTVChannelSource Source { get; set; }

        public AssetBase Asset { get; set; }

        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public RemoteRecordStatus RemoteRecordStatus
        {
            get { return _remoteRecordStatus; }
            set { SetProperty(ref _remoteRecordStatus, value); }
        }

        public ImageInfo Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool ShowKeyIcon
        {
            get { return _showKeyIcon; }
            set { SetProperty(ref _showKeyIcon, value); }
        }

        public ClassificationCategory ParentalRating
        {
            get { return _parentalRating; }
            set { SetProperty(ref _parentalRating, value); }
        }

        public DateTime StartsAt
        {
            get { return _startsAt; }
            set { SetProperty(ref _startsAt, value); }
        }

        public string StartsAtText
        {
            get { return _startsAtText; }
            set { SetProperty(ref _startsAtText, value); }
        }

        public DateTime EndsAt
        {
            get { return _endsAt; }
            set { SetProperty(ref _endsAt, value); }
        }

        public string EndsAtText
        {
            get { return _endsAtText; }
            set { SetProperty(ref _endsAtText, value); }
        }

        public float Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string RatingAdvice
        {
            get { return _ratingAdvice; }
            set { SetProperty(ref _ratingAdvice, value); }
        }

        public IFormattedText SubTitle
        {
            get { return _subTitle; }
            set { SetProperty(ref _subTitle, value); }
        }

        public string Genre
        {
            get { return _genre; }
            set { SetProperty(ref _genre, value); }
        }

        public IFormattedText DurationAndSize
        {
            get { return _durationAndSize; }
            set { SetProperty(ref _durationAndSize, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        public LoadingState EPGLoadState
        {
            get { return _epgLoadState; }
            set { SetProperty(ref _epgLoadState, value); }
        }

        public string ChannelCode
        {
            get { return _channelCode; }
            set { SetProperty(ref _channelCode, value); }
        }

        public string ChannelId
        {
            get { return _channelId; }
            set { SetProperty(ref _channelId, value); }
        }

        /// <summary>
        /// Holds the order attribute, or a value from 9001 upward that ZenvimexLiveTVBundle.Convert
        /// assigns to channels without one.
        /// </summary>
        public int Order { get; set; }
        public bool IsFree { get; set; }

        public bool IsDefault { get; set; }

        public bool IsFTA { get; set; }

        public string LCN { get; set; }

        public string SlotNumber { get; set; }

        public bool ShowHDIcon
        {
            get { return _showHDIcon; }
            set { SetProperty(ref _showHDIcon, value); }
        }

        public bool ShowCCIcon
        {
            get { return _showCCIcon; }
            set { SetProperty(ref _showCCIcon, value); }
        }
    }
}
