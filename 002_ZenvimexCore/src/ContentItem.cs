/*
 * Builds a tree of view-model items from an XML element and keeps each item's entitlement lock
 * flag up to date. Convert reads the element's attributes, turns the "renderMode" string into a
 * render mode, and fills the text, image and channel fields according to that mode. For list and
 * image modes it also adds one child item per "assetItem" descendant. Each item that has a
 * ChannelID asks the authentication session on a background thread whether to show a lock, and a
 * parent does the same for its children. Top-level items recompute locks when IsAuthenticated
 * changes while they listen, and Finalize and visibility changes are passed down to Children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using System.Linq.Expressions;
using Zenvimex.API.Authentication;
using MvvmCross.Platform;
using System.Collections;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    [Obsolete]
    public class ContentItem : PhxViewModel, IImageItem, IEnumerable<object>
    {
        MvxPropertyChangedListener _authListener;
        readonly IZenvimexAuthenticationSession _authSession;
        bool _isChild;
        List<ContentItem> children;

        /// <summary>
        /// Items created with isChild true never listen to authentication or run the initial check
        /// themselves. Their parent's UpdateChildrenEntitlement sets their lock instead.
        /// </summary>
        public ContentItem(bool isChild = false)
        {
            this.Children = new List<ContentItem>();
            _authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            _isChild = isChild;
            if (!_isChild)
            {
                // At construction a listener is attached only for the MyZenvimex and Online
                // product types, and only when the "gated_login" behaviour is false.
                // ViewVisibilityChanged can attach one later without the product check.
                if (Mvx.Resolve<IApplicationProperties>().ProductType == ProductType.MyZenvimex || Mvx.Resolve<IApplicationProperties>().ProductType == ProductType.Online)
                {
                    if (!Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("gated_login", null))
                    {
                        _authListener = new MvxPropertyChangedListener(_authSession);
                        _authListener.Listen(() => _authSession.IsAuthenticated, AuthenticationChange);
                    }
                }
                // Runs even when no listener was attached. Right after construction ChannelID is
                // still null and Children is empty, so this queues no work until Convert fills the
                // fields.
                AuthenticationChange();
            }
        }

        protected virtual void AuthenticationChange()
        {
            UpdateEntitlementLock();
        }

        /// <summary>
        /// Detaches the listener first, so no authentication change reaches a finalizing item. It
        /// then awaits each child's Finalize one after another, and the base Finalize runs last.
        /// </summary>
        public override async Task Finalize()
        {
            if (_authListener != null)
            {
                _authListener.Clear();
                _authListener.Dispose();
                _authListener = null;
            }

            foreach (var child in Children)
            {
                await child.Finalize();
            }

            await base.Finalize();
        }

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);

            try
            {

                // Becoming visible re-attaches the listener only on a top-level item that has none
                // and only when "gated_login" is false. Becoming hidden drops it, so locks are not
                // refreshed while the view is hidden.
                if (becameVisible)
                {
                    if (_authListener == null && !_isChild)
                    {
                        if (!Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("gated_login", null))
                        {
                            _authListener = new MvxPropertyChangedListener(_authSession);
                            _authListener.Listen(() => _authSession.IsAuthenticated, AuthenticationChange);
                        }
                    }
                }
                else
                {
                    if (_authListener != null)
                    {
                        _authListener.Clear();
                        _authListener.Dispose();
                        _authListener = null;
                    }
                }

                // The visibility change is passed to each child after the item's own listener is
                // handled. Any exception in this block is caught, which also stops forwarding to
                // the remaining children.
                foreach (var child in Children)
                {
                    child.ViewVisibilityChanged(becameVisible);
                }
            }
            catch (Exception) { }
        }

        public ContentItemRenderMode RenderMode { get; set; }
        public ImageInfo Image { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string ChannelID { get; set; }
        public string Data { get; set; }
        public string ShowID { get; set; }
        bool showEntitlmentLock;

        public bool ShowEntitlmentLock
        {
            get { return showEntitlmentLock; }
            set
            {
                showEntitlmentLock = value;
                RaisePropertyChanged(() => ShowEntitlmentLock);
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive. Null, empty or unknown strings keep the
        /// IMAGE_CAROUSEL default, so "ImageList" or "" gives IMAGE_CAROUSEL. No string here yields
        /// IMAGE_CAROUSEL_SMALL.
        /// </summary>
        public static ContentItemRenderMode StringToItemRenderMode(string str)
        {
            ContentItemRenderMode rt = ContentItemRenderMode.IMAGE_CAROUSEL;
            switch (str)
            {
                case "imageList":
                    rt = ContentItemRenderMode.IMAGE_LIST;
                    break;
                case "imageGrid":
                    rt = ContentItemRenderMode.IMAGE_GRID;
                    break;
                case "imageCarousel":
                    rt = ContentItemRenderMode.IMAGE_CAROUSEL;
                    break;
                case "imageCarouselLargeTitle":
                    rt = ContentItemRenderMode.IMAGE_CAROUSEL_LARGE_TITLE;
                    break;
                case "masonryCarousel":
                    rt = ContentItemRenderMode.MASONRY_CAROUSEL;
                    break;
                case "imageListWithHeaderImage":
                    rt = ContentItemRenderMode.IMAGE_LIST_WITH_HEADER_IMAGE;
                    break;
                case "imageAndTextList":
                    rt = ContentItemRenderMode.IMAGE_AND_TEXT_LIST;
                    break;
                case "textList":
                    rt = ContentItemRenderMode.TEXT_LIST;
                    break;
                case "textListWithGrouping":
                    rt = ContentItemRenderMode.TEXT_LIST_WITH_GROUPING;
                    break;
                case "channelCarousel":
                    rt = ContentItemRenderMode.CHANNEL_CAROUSEL;
                    break;
                case "channelCarouselLarge":
                    rt = ContentItemRenderMode.CHANNEL_CAROUSEL_LARGE;
                    break;
                case "channelCarouselNormalLive":
                    rt = ContentItemRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE;
                    break;
                case "resumeCarousel":
                    rt = ContentItemRenderMode.RESUME_CAROUSEL;
                    break;
                case "appsCarousel":
                    rt = ContentItemRenderMode.APPS_CAROUSEL;
                    break;
                case "recsCarousel":
                    rt = ContentItemRenderMode.RECS_CAROUSEL;
                    break;
            }
            return rt;
        }

        /// <summary>
        /// List of child(ren) content items
        /// </summary>
        /// <value>The children.</value>
        public List<ContentItem> Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// The lock is requested only when ChannelID is set. The session call is awaited
        /// synchronously inside the background action, so the ShowEntitlmentLock setter and its
        /// PropertyChanged run on that background thread.
        /// </summary>
        void UpdateEntitlementLock()
        {
            if (!String.IsNullOrEmpty(ChannelID))
            {
                Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(() =>
                {
                    var asset = new AssetBase() { ChannelId = ChannelID, Title = Text1, Id = Data };
                    ShowEntitlmentLock = _authSession.ShowEntitlementLockAsync(asset).Result;
                });
            }
            if (Children != null && Children.Count > 0)
                UpdateChildrenEntitlement();
        }

        /// <summary>
        /// All children are handled in one background action. A child with an empty ChannelID is
        /// skipped and keeps its current ShowEntitlmentLock value.
        /// </summary>
        void UpdateChildrenEntitlement()
        {
            Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(() =>
            {
                foreach (var child in Children)
                {
                    if (!String.IsNullOrEmpty(child.ChannelID))
                    {
                        var asset = new AssetBase() { ChannelId = child.ChannelID, Title = child.Text1, Id = child.Data };

                        child.ShowEntitlmentLock = _authSession.ShowEntitlementLockAsync(asset).Result;
                    }
                }
            });
        }

        /// <summary>
        /// Descendants finds "assetItem" elements at any depth, not only direct children. Items are
        /// appended without clearing Children, so converting the same item twice keeps the earlier
        /// children.
        /// </summary>
        void PopulateChildren(XElement value, ContentItemRenderMode renderMode)
        {
            foreach (XElement child in value.Descendants("assetItem"))
            {
                var childAsset = new AssetBase().Convert(child, typeof(AssetBase), null, CultureInfo.CurrentUICulture);
                // Each child is created with isChild true, so it attaches no listener of its own.
                // It takes the render mode chosen by the caller, not the one in the XML.
                var item = new ContentItem(true) { Data = childAsset.Id, ShowID = childAsset.ShowId, Text1 = childAsset.Title, RenderMode = renderMode, ChannelID = childAsset.ChannelId };

                this.Children.Add(item);
            }
            UpdateChildrenEntitlement();
        }

        #region XElementToObject
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an XElement fails the cast and throws InvalidCastException.
            return this.Convert((XElement)value, targetType, parameter, culture);
        }

        /// <summary>
        /// Fills this instance in place and returns it. For example, renderMode="textList"
        /// name="News" channelId="7" with two assetItem descendants gives Text1 "News", ChannelID
        /// "7" and two TEXT_LIST children. With renderMode="channelCarousel", only RenderMode, Data
        /// and ShowID are set.
        /// </summary>
        public ContentItem Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {

            // potential global options for rendering
            string rMode = value.Attribute("renderMode").ValueOrDefault("");
            RenderMode = ContentItem.StringToItemRenderMode(rMode);

            string data = value.Attribute("data").ValueOrDefault(null);
            string showid = value.Attribute("showId").ValueOrDefault(null);
            string channelId = value.Attribute("channelId").ValueOrDefault("");
            string totalCount = value.Attribute("totalCount").ValueOrDefault("");
            string name = value.Attribute("name").ValueOrDefault("");

            var image = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(1),
                ImageUrl = value.Attribute("image").ValueOrDefault("")
            };

            Data = data;
            ShowID = showid;

            switch (RenderMode)
            {
                // This is the only mode that sets Text2 and Text3. It adds no children.
                case ContentItemRenderMode.IMAGE_AND_TEXT_LIST:
                    Text1 = name;
                    Text2 = totalCount;
                    Text3 = channelId;
                    Image = image;
                    ChannelID = channelId;
                    break;

                // speical list modes
                case ContentItemRenderMode.TEXT_LIST:
                case ContentItemRenderMode.TEXT_LIST_WITH_GROUPING:
                    Text1 = name;
                    Image = image;
                    ChannelID = channelId;
                    PopulateChildren(value, ContentItemRenderMode.TEXT_LIST);
                    break;

                // Unlike the text list modes, the image modes leave Image unset, and their
                // children are built in IMAGE_LIST mode.
                case ContentItemRenderMode.IMAGE_CAROUSEL_LARGE_TITLE:
                    Text1 = name;
                    ChannelID = channelId;
                    PopulateChildren(value, ContentItemRenderMode.IMAGE_LIST);
                    break;

                // most list/image modes
                case ContentItemRenderMode.IMAGE_LIST:
                case ContentItemRenderMode.IMAGE_GRID:
                case ContentItemRenderMode.IMAGE_CAROUSEL:
                case ContentItemRenderMode.IMAGE_CAROUSEL_SMALL:
                case ContentItemRenderMode.MASONRY_CAROUSEL:
                case ContentItemRenderMode.IMAGE_LIST_WITH_HEADER_IMAGE:
                    Text1 = name;
                    ChannelID = channelId;
                    PopulateChildren(value, ContentItemRenderMode.IMAGE_LIST);
                    break;
            }
            // Runs after the switch, so the lock check uses the ChannelID and children that the
            // chosen mode just set.
            UpdateEntitlementLock();
            return this;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (ContentItem)value;
        }
        #endregion

        /// <summary>
        /// Enumerates the children directly. If Children was set to null, this returns null instead
        /// of an empty enumerator.
        /// </summary>
        public virtual IEnumerator<object> GetEnumerator()
        {
            if (Children != null)
                return Children.GetEnumerator();
            return null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return null; // default children recursing stop
        }
    }
}
