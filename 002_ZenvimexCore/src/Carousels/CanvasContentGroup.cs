/*
 * Turns a canvas XML document into a list of catalog view models. XMLCanvasDataSource subclasses
 * parse the document into a Canvas of menu items and CanvasContentGroup rows.
 * CanvasCatalogConverter then builds one CatalogViewModel per row by choosing a data source, a
 * catalog type, an item converter and an updater, in that order. ConvertAsync must load the setup
 * bundle into a field before any row is built, because the helpers that choose types, converters
 * and updaters read it. ZenvimexCatalogUtils maps render-mode strings to enum values and picks a
 * category tree layout for a whole canvas.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using MvvmCross.Platform;
using System.Xml.Linq;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Core.Carousels
{
	/// <summary>
	/// One content row of a canvas. ContentGroupForElement fills it from a contentGroup element,
	/// and CanvasCatalogConverter reads it to build the row's catalog.
	/// </summary>
	public class CanvasContentGroup
	{
		/// <summary>
		/// Both constants are matched ignoring case in the RowAspect setter, so "Portrait" and
		/// "PORTRAIT" behave the same.
		/// </summary>
		private static string ROW_ASPECT_LANDSCAPE = "landscape";
		private static string ROW_ASPECT_PORTRAIT = "portrait";

		public string RowId { get; set; }

		public string Name { get; set; }

		public string Data { get; set; }

		public AuthVisibility AuthVisibility { get; set; }

		public ImageInfo Image { get; set; }

		public CarouselType CarouselType { get; set; }

		// Alias(portrait, landscape) defines how the carousel content will be displayed (particularly the item image aspect, image size etc.)
		private string _rowAspect;
		public string RowAspect 
		{ 
			get{ return _rowAspect; }
			// Each assignment recomputes ContentType: "landscape" gives TV_EPISODE, "portrait"
			// gives MOVIE, and anything else, including empty or null, gives DEFAULT. Setting
			// ContentType directly is overwritten by the next RowAspect assignment.
			set
			{
				_rowAspect = value;
				if (ROW_ASPECT_LANDSCAPE.Equals(_rowAspect, StringComparison.OrdinalIgnoreCase)) 
					ContentType = ContentItemType.TV_EPISODE;
				else if (ROW_ASPECT_PORTRAIT.Equals(_rowAspect, StringComparison.OrdinalIgnoreCase)) 
					ContentType = ContentItemType.MOVIE;
				else
					ContentType = ContentItemType.DEFAULT;
			}
		}
		public ContentItemType ContentType { get; set; }

		public string Type { get; set; }

		public string ChannelId { get; set; }

		public PhxCatalogRenderMode RenderMode { get; set; }

		/// <summary>
		/// Parsing sets this to 0 when the limit attribute is missing.
		/// </summary>
		public int Limit { get; set; }

		// parsed sources, enabling us to use different data sources than the default one
		public Uri[] Sources { get; set; }

		// Used for caching.
		public List<AssetBase> AssetItems { get; set; }

		/// <summary>
		/// Parsing sets -1 when updateInterval is missing; UpdaterForContentGroup uses a timed
		/// scheduler only when this is above zero.
		/// </summary>
		public int UpdateIntervalSecs { get; set; }

		public string Tag { get; set; }

		// Used for recommendations
		public string ShowId { get; set; }

		// Used to display carousel counts
		public string TotalCount { get; set; }


		/// <summary>
		/// Copies field values, so reference members such as the Sources array are shared with the
		/// original. ContentType is recomputed through the RowAspect setter. AssetItems and
		/// UpdateIntervalSecs are not copied, so the clone has a null AssetItems list and an
		/// interval of 0.
		/// </summary>
		public CanvasContentGroup ShallowClone()
		{
			return new CanvasContentGroup
			{
				RowId = RowId,
				Name = Name,
				Data = Data,
				AuthVisibility = AuthVisibility,
				Image = Image,
				CarouselType = CarouselType,
				RowAspect = RowAspect,
				Type = Type,
				ChannelId = ChannelId,
				RenderMode = RenderMode,
				Limit = Limit,
				Sources = Sources,
				Tag = Tag,
				ShowId = ShowId,
				TotalCount = TotalCount
			};
		}
	}

	/// <summary>
	/// Converts a Canvas into one catalog view model per content group. Only the asynchronous
	/// whole-list conversion is supported.
	/// </summary>
	public class CanvasCatalogConverter : PhxObjectListConverter<Canvas, IPhxCatalogViewModel>
	{
		private readonly IZenvimexAPIService _apiService;
		private readonly IApplicationProperties _applicationProperties;
		private IZenvimexSetupBundle _setupBundle;

		/// <summary>
		/// Both services are resolved from the Mvx container at construction, so they must be
		/// registered before this converter is created.
		/// </summary>
		public CanvasCatalogConverter ()
		{
			_apiService = Mvx.Resolve<IZenvimexAPIService>();
			_applicationProperties = Mvx.Resolve<IApplicationProperties>();
		}
		 
		/// <summary>
		/// The synchronous and per-item variants always throw NotSupportedException; callers must
		/// use ConvertAsync.
		/// </summary>
		public override IEnumerable<IPhxCatalogViewModel> Convert(Canvas raw)
		{
			throw new NotSupportedException();
		}

		public override Task<IPhxCatalogViewModel> ConvertItemAsync(Canvas raw, int position)
		{
			throw new NotSupportedException();
		}

		public override IPhxCatalogViewModel ConvertItem(Canvas raw, int position)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The setup bundle is fetched and cast before any group is converted, because the
		/// converter, updater and catalog-type helpers read _setupBundle. A failed cast throws
		/// here, outside the try block. A null or empty Content list returns an empty list.
		/// </summary>
		public async override Task<IEnumerable<IPhxCatalogViewModel>> ConvertAsync(Canvas raw) {

            var bundle = await _apiService.GetSetupBundleAsync();
            _setupBundle = (IZenvimexSetupBundle) bundle;

            var result = new List<IPhxCatalogViewModel> ();
			if (raw.Content != null && raw.Content.Count > 0) {
				try{
					// An exception from any group is swallowed and result stays the empty list
					// created above. For example, with three groups where the second throws,
					// nothing is returned, not even the first catalog.
					result = raw.Content.Select(CatalogForContentGroup).ToList ();
				} catch(Exception){
				}

			}
			return result;
		}
		   
		/// <summary>
		/// The steps run in dependency order. The catalog type needs the chosen data source for the
		/// watch-list check, the converter needs both, and the updater needs the catalog type.
		/// </summary>
		private IPhxCatalogViewModel CatalogForContentGroup(CanvasContentGroup contentGroup)
		{
			// Select data source...
			var dataSource = SelectBestDataSourceForContentGroup(contentGroup);

			// Get catalog type...
			var catalogType = CatalogTypeForContentGroup(contentGroup, dataSource);

			// Choose converter...
			var converter = ConverterForContentGroup(contentGroup, catalogType, dataSource);

			// Choose updater...
			var updater = UpdaterForContentGroup(contentGroup, catalogType);

			// Build catalog
			var catalog = new CatalogViewModel(dataSource, converter, updater, catalogType){
				Title = contentGroup.Name,
				Tag = contentGroup.Tag,
				Data = contentGroup.Data,
				ContentMode = dataSource.Dynamic ? PhxCatalogContentMode.DYNAMIC : PhxCatalogContentMode.STATIC,
				RenderMode = contentGroup.RenderMode
			};

			// Set catalog image
			SetImage(catalog, contentGroup);

			// Set catalog description
			SetDescription(catalog, contentGroup);

			// Set accessibility
			SetAccessibility(catalog, contentGroup);

			return catalog;
		}

		/// <summary>
		/// The image always uses landscape placeholders and a landscape aspect, whatever the row's
		/// RowAspect is.
		/// </summary>
		protected virtual void SetImage(CatalogViewModel catalogViewModel, CanvasContentGroup contentGroup) 
		{
			catalogViewModel.Image = contentGroup.Image.CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.LANDSCAPE);
		}

		protected virtual void SetDescription(CatalogViewModel catalogViewModel, CanvasContentGroup contentGroup) 
		{
			// Only IMAGE_LIST_TEXT rows get description lines: the total count goes on the first
			// line and the channel id on the second. Other modes leave both lines unset.
			if (contentGroup.RenderMode == PhxCatalogRenderMode.IMAGE_LIST_TEXT) {
				catalogViewModel.Line1 = contentGroup.TotalCount;
				catalogViewModel.Line2 = contentGroup.ChannelId;
			}
		}

		/// <summary>
		/// The label is the title, which CatalogForContentGroup set from the group's Name.
		/// </summary>
		protected virtual void SetAccessibility(CatalogViewModel catalogViewModel, CanvasContentGroup contentGroup) 
		{
			catalogViewModel.AccessibilityLabel = catalogViewModel.Title;
		}

		private IPhxObjectDataSource<CanvasContentGroup> SelectBestDataSourceForContentGroup(CanvasContentGroup contentGroup)
		{
			foreach (var source in contentGroup.Sources) {
				var dataSource = DataSourceForSource (source, contentGroup);
				if (dataSource != null)
				{
					return dataSource;
				}
			}

			return new ContentGroupDataSource(contentGroup);
		}

		/// <summary>
		/// Only a usercatalog or promo source that is not supported returns null, which lets the next source
		/// be tried. An unrecognised scheme, such as the "unknown" placeholder, returns a
		/// ContentGroupDataSource at once, so any later fallback is never reached.
		/// </summary>
		private IPhxObjectDataSource<CanvasContentGroup> DataSourceForSource(Uri source, CanvasContentGroup contentGroup) {
			// System.Uri normalises the scheme to lower case, so these lower-case labels also
			// match upper-case schemes in the XML.
			switch (source.Scheme) {
			case "applist":
				return new LocalAppListDataSource(contentGroup);
			case "usercatalog":
				// Item1 says whether the source may be used, and Item2 is the catalog type handed
				// to UserCatalogDataSource.
				var tuple = UserCatalogDataSourceSupportedForSource(source, contentGroup);
				if (tuple.Item1) {
					return new UserCatalogDataSource(contentGroup, source, tuple.Item2);
				}
                return null;
			case "disco":
				return new DiscoDataSource(contentGroup, source);
			case "local":
				return new LocalDataSource(contentGroup);
			case "embed":
			    // An embed source becomes the linear variant when any parsed asset item is LINEAR;
			    // otherwise it is a plain embed source.
			    if (LinearRequiredDataSource(contentGroup))
			    {
			        return new LinearEmbedDataSource(contentGroup);
			    }
			    return new EmbedDataSource(contentGroup);
			case "recommendationsservice":
				return new RecommendationsDataSource(contentGroup);
			case "cache":
				return new CacheDataSource(contentGroup, source);
			case "promo":
				// Like an unsupported usercatalog source, promos switched off let the next source
				// be tried.
				if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("support_promo_tiles", null)) {
					return new PromoDataSource(contentGroup, source);
				}
				return null;
			}

			return new ContentGroupDataSource(contentGroup);
		}

		/// <summary>
		/// Precedence: a promo data source always gets the promo converter, even for a
		/// recommendations row. Recommendations rows get the recommendations converter, and every
		/// other row gets the canvas converter with the setup bundle.
		/// </summary>
		private IPhxObjectListConverter<CanvasContentGroup, IPhxCatalogItemViewModel> ConverterForContentGroup(CanvasContentGroup contentGroup, PhxCatalogType catalogType, IPhxObjectDataSource<CanvasContentGroup> dataSource)
		{
			if (dataSource is PromoDataSource) {
				return new PromoContentGroupCatalogItemConverter (_setupBundle);
			}
			if (catalogType == PhxCatalogType.TYPE_RECOMMENDATIONS_CAROUSEL) {
				return new RecommendationsContentGroupCatalogItemConverter ();
			}
			return new CanvasContentGroupCatalogItemConverter (_setupBundle);
		}

		/// <summary>
		/// A positive interval is raised to the bundle's minimum; for example, 30 seconds with a
		/// 60-second minimum schedules every 60 seconds. Without an interval, a typed catalog gets
		/// an invalidator keyed on its type. Only untyped catalogs get PhxCatalogUpdater(-1).
		/// </summary>
		private IPhxCatalogUpdater UpdaterForContentGroup(CanvasContentGroup contentGroup, PhxCatalogType catalogType)
		{
			IPhxCatalogUpdater updater = null;
			if (contentGroup.UpdateIntervalSecs > 0) {
				updater = new PhxCatalogUpdateScheduler(Math.Max(contentGroup.UpdateIntervalSecs, _setupBundle.MinimumCarouselUpdateInterval.TotalSeconds));
			} else if (catalogType != PhxCatalogType.NONE) {
				updater = new PhxCatalogTypeInvalidator(catalogType);
			}
			return updater ?? new PhxCatalogUpdater(-1);
		}

		/// <summary>
		/// Only render modes decide the base type: the three channel modes all map to live
		/// continue-watching, and unlisted modes such as RESUME_CAROUSEL_NORMAL stay NONE. The
		/// catalog type worked out for usercatalog sources is not used here.
		/// </summary>
		private PhxCatalogType CatalogTypeForContentGroup(CanvasContentGroup contentGroup, IPhxObjectDataSource<CanvasContentGroup> dataSource)
		{
			PhxCatalogType catalogType = PhxCatalogType.NONE;
			switch (contentGroup.RenderMode) {
			case PhxCatalogRenderMode.APP_CAROUSEL:
				catalogType = PhxCatalogType.TYPE_APPS_CAROUSEL;
				break;
			case PhxCatalogRenderMode.RECOMMENDATIONS_CAROUSEL:
				catalogType = PhxCatalogType.TYPE_RECOMMENDATIONS_CAROUSEL;
				break;
			case PhxCatalogRenderMode.RESUME_CAROUSEL:
				catalogType = PhxCatalogType.TYPE_CONTINUE_WATCHING_VOD_CAROUSEL;
				break;
			case PhxCatalogRenderMode.CHANNEL_CAROUSEL:
			case PhxCatalogRenderMode.CHANNEL_CAROUSEL_LARGE:
			case PhxCatalogRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE:
				catalogType = PhxCatalogType.TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL;
				break;
			default:
				catalogType = PhxCatalogType.NONE;
				break;
			}

			// A user catalog whose host equals the watch-list name overrides the render-mode type.
			// This is an exact, case-sensitive match, unlike the ignore-case match in
			// UserCatalogDataSourceSupportedForSource.
			var userCatalogDataSource = dataSource as UserCatalogDataSource;
			if (userCatalogDataSource != null && userCatalogDataSource.SourceUri.Host == _setupBundle.WatchListCatalogName) {
				catalogType = PhxCatalogType.TYPE_USER_LIST;
			}
			return catalogType;
		}

		private Tuple<bool, PhxCatalogType> UserCatalogDataSourceSupportedForSource(Uri source, CanvasContentGroup contentGroup) {
			var supported = true;
			var catalogType = PhxCatalogType.NONE;
			var siteIDString = source.LocalPath.Replace("/", string.Empty);
			// On the continue-watching host, a VOD or Live site id is unsupported when remote
			// reading is off for that kind. The type is the VOD carousel for the VOD id and the
			// live carousel for any other id. Watch-list hosts give TYPE_USER_LIST. Any other host
			// stays supported with NONE.
			if (source.Host.Equals(_setupBundle.ContinueWatchingCatalogName, StringComparison.OrdinalIgnoreCase)) {
				// skip if we're not supposed to fetch for Vod or Live
				if (siteIDString == _applicationProperties.VODSiteID && !_setupBundle.ContinueWatchingVODReadRemote) {
					supported = false;
				} else if (siteIDString == _applicationProperties.LiveSiteID && !_setupBundle.ContinueWatchingLiveReadRemote) {
					supported = false;
				}
				if (siteIDString == _applicationProperties.VODSiteID) {
					catalogType = PhxCatalogType.TYPE_CONTINUE_WATCHING_VOD_CAROUSEL;
				} else {
					catalogType = PhxCatalogType.TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL;
				}
			} else if (source.Host.Equals(_setupBundle.WatchListCatalogName, StringComparison.OrdinalIgnoreCase)) {
				catalogType = PhxCatalogType.TYPE_USER_LIST;
			}
			return new Tuple<bool, PhxCatalogType>(supported, catalogType);
		}

		/// <summary>
		/// AssetItems must be non-null; parsed groups always have a list. An empty list gives
		/// false, which selects the plain embed source.
		/// </summary>
		private bool LinearRequiredDataSource(CanvasContentGroup contentGroup) {
            var li = contentGroup.AssetItems.FirstOrDefault(arg => arg.ContentType == ContentItemType.LINEAR);
		    return li != null;
		}
	}

	public class ZenvimexCatalogUtils {
		/// <summary>
		/// Matching is case-sensitive. A null or unrecognised string, for example "ImageList",
		/// falls back to IMAGE_CAROUSEL.
		/// </summary>
		public static PhxCatalogRenderMode StringToRenderMode(string str) {
			var mode = PhxCatalogRenderMode.IMAGE_CAROUSEL;
			if (str != null) {
				switch (str) {
				case "imageList":
					mode = PhxCatalogRenderMode.IMAGE_LIST;
					break;
				case "imageGrid":
					mode = PhxCatalogRenderMode.IMAGE_GRID;
					break;
				case "imageCarousel":
					mode = PhxCatalogRenderMode.IMAGE_CAROUSEL;
					break;
				case "imageCarouselLargeTitle":
					mode = PhxCatalogRenderMode.IMAGE_CAROUSEL_LARGE_TITLE;
					break;
				case "masonryCarousel":
					mode = PhxCatalogRenderMode.MASONARY_CAROUSEL;
					break;
				case "imageListWithHeaderImage":
					mode = PhxCatalogRenderMode.IMAGE_LIST_WITH_HEADER_IMAGE;
					break;
				case "imageAndTextList":
					mode = PhxCatalogRenderMode.IMAGE_LIST_TEXT;
					break;
				case "textList":
					mode = PhxCatalogRenderMode.TEXT_LIST;
					break;
				case "textListWithGrouping":
					mode = PhxCatalogRenderMode.TEXT_LIST_WITH_GROUPING;
					break;
				case "channelCarousel":
					mode = PhxCatalogRenderMode.CHANNEL_CAROUSEL;
					break;
				case "channelCarouselLarge":
					mode = PhxCatalogRenderMode.CHANNEL_CAROUSEL_LARGE;
					break;
				case "channelCarouselNormalLive":
					mode = PhxCatalogRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE;
					break;
				case "resumeCarousel":
					mode = PhxCatalogRenderMode.RESUME_CAROUSEL;
					break;
				case "resumeCarouselNormal":
					mode = PhxCatalogRenderMode.RESUME_CAROUSEL_NORMAL;
					break;
				case "appsCarousel":
					mode = PhxCatalogRenderMode.APP_CAROUSEL;
					break;
				case "recsCarousel":
					mode = PhxCatalogRenderMode.RECOMMENDATIONS_CAROUSEL;
					break;
				case "searchCarouselLive":
					mode = PhxCatalogRenderMode.SEARCH_BOX_ADVANCED;
					break;
				}
			}
			return mode;
		}

		/// <summary>
		/// Only the first content group's render mode decides the layout. Modes not listed here,
		/// such as the channel carousels, and a null or empty Content list all give CAROUSEL.
		/// </summary>
		public static CategoryTreeType CategoryTreeTypeForCanvas(Canvas canvas) {
			CategoryTreeType type = CategoryTreeType.CAROUSEL;
			if (canvas.Content != null && canvas.Content.Count > 0) {
				switch (canvas.Content[0].RenderMode) {

				case PhxCatalogRenderMode.IMAGE_CAROUSEL:
				case PhxCatalogRenderMode.IMAGE_CAROUSEL_LARGE_TITLE:
				case PhxCatalogRenderMode.IMAGE_CAROUSEL_RECTANGULAR_LARGE_TITLE:
				case PhxCatalogRenderMode.MASONARY_CAROUSEL:
					type = CategoryTreeType.CAROUSEL;
					break;
				case PhxCatalogRenderMode.IMAGE_GRID:
					type = CategoryTreeType.GRID;
					break;
				case PhxCatalogRenderMode.IMAGE_LIST:
				case PhxCatalogRenderMode.IMAGE_LIST_WITH_HEADER_IMAGE:
					type = CategoryTreeType.IMAGE_LIST;
					break;
				case PhxCatalogRenderMode.TEXT_LIST_WITH_GROUPING:
					type = CategoryTreeType.TEXT_LIST_GROUPED;
					break;
				case PhxCatalogRenderMode.IMAGE_LIST_TEXT:
					type = CategoryTreeType.IMAGE_TEXT_LIST;
					break;
				case PhxCatalogRenderMode.TEXT_LIST:
					type = CategoryTreeType.TEXT_LIST;
					break;
				}
			}
			return type;
		}
	}

	/// <summary>
	/// Base for asynchronous canvas sources. Fetch always throws, so subclasses must obtain an
	/// XDocument elsewhere and turn it into a Canvas with XDocumentToCanvas.
	/// </summary>
	public abstract class XMLCanvasDataSource : PhxObjectDataSource<Canvas>
	{
		private static string MENU_ELEMENT = "menu";
		private static string MENU_ITEM_ELEMENT = "menuItem";

		private static string CONTENT_ELEMENT = "content";
		private static string CONTENT_GROUP_ELEMENT = "contentGroup";

		/// <summary>
		/// Used for both a missing source and a missing fallbackSource, so every parsed group has
		/// an embed source to fall back on.
		/// </summary>
		private static string DEFAULT_SOURCE = "embed://";

		public override bool Synchronous {
			get { return false; }
		}

		public override Canvas Fetch()
		{
			throw new NotSupportedException();
		}

		protected virtual Canvas XDocumentToCanvas(XDocument xcanvas)
		{
			return new Canvas {
				Menu = ParseMenuItems(xcanvas),
				Content = ParseContentGroups(xcanvas)
			};
		}

		/// <summary>
		/// A null document gives an empty list. Otherwise the children of every "menu" element
		/// found at any depth are used, whatever their element names. Only when there are none are
		/// the root's direct menuItem children used.
		/// </summary>
		protected virtual List<CanvasMenuItem> ParseMenuItems(XDocument xcanvas)
		{
			var result = new List<CanvasMenuItem> ();

			if (xcanvas != null) {

				IEnumerable<XElement> menu = xcanvas.Root.Descendants (MENU_ELEMENT).Elements ();
				if (menu.Count() == 0)
				{
					menu = xcanvas.Root.Elements (MENU_ITEM_ELEMENT);
				}

				result = menu.Select (MenuItemForElement).ToList();

			}
			return result;
		}

		/// <summary>
		/// This follows the same rule as the menu: the children of any "content" descendant first,
		/// or else the root's direct contentGroup children. A null document gives an empty list.
		/// </summary>
		protected virtual List<CanvasContentGroup> ParseContentGroups(XDocument xcanvas)
		{
			var result = new List<CanvasContentGroup> ();

			if (xcanvas != null) {

				IEnumerable<XElement> content = xcanvas.Root.Descendants (CONTENT_ELEMENT).Elements ();
				if (content.Count() == 0)
				{
					content = xcanvas.Root.Elements (CONTENT_GROUP_ELEMENT);
				}

				result = content.Select (ContentGroupForElement).ToList();

			}

			return result;
		}
		   
		/// <summary>
		/// Builds the item recursively, so nested menuItem children become its SubMenu to any
		/// depth. Missing text attributes default to an empty string, and missing flags default to
		/// false.
		/// </summary>
		private CanvasMenuItem MenuItemForElement(XElement element) {
			var item = new CanvasMenuItem {
				Text = element.Attribute ("text").ValueOrDefault (""),
				Data = element.Attribute ("data").ValueOrDefault (""),
				Sortable = element.Attribute ("sortable").ValueOrDefault (false),
				DisplayModes = element.Attribute ("displayModes").ValueOrDefault(false),
				ChannelId = element.Attribute ("cnumber").ValueOrDefault(""),
				ShowAll = element.Attribute("showAll").ValueOrDefault(false),
				Type = element.Attribute ("type").ValueOrDefault (""),
				Hidden = element.Attribute ("hidden").ValueOrDefault(false),
				AssetGroup = element.Attribute("assetGroup").ValueOrDefault(""),
				SubMenu = element.Elements (MENU_ITEM_ELEMENT).Select (MenuItemForElement).ToList()
			};
			return item;
		}

		/// <summary>
		/// A missing rowId gets a new GUID on every parse, so such ids differ between parses of the
		/// same XML. Every group starts as GENERIC. The RowAspect assignment also sets ContentType.
		/// A missing updateInterval gives -1, and asset items are read from assetItem elements at
		/// any depth.
		/// </summary>
		private CanvasContentGroup ContentGroupForElement(XElement element) {

			var groupItem = new CanvasContentGroup {
				RowId = element.Attribute ("rowId").ValueOrDefault (Guid.NewGuid ().ToString ()),
				Name = element.Attribute ("name").ValueOrDefault (""),
				Data = element.Attribute ("data").ValueOrDefault (""),
				AuthVisibility = element.Attribute ("authVisibility").ValueOrDefault ("all").ValueOrDefault (AuthVisibility.ALL),
				Image = new ImageInfo{ ImageSource = new ZenvimexImageSource(1), 
										ImageUrl = element.Attribute("image").ValueOrDefault("") },
				CarouselType = CarouselType.GENERIC,
				RowAspect = element.Attribute ("rowAspect").ValueOrDefault (""),
				Type = element.Attribute ("type").ValueOrDefault(""),
				ChannelId = element.Attribute("channelId").ValueOrDefault (""),
				RenderMode = ZenvimexCatalogUtils.StringToRenderMode( element.Attribute ("renderMode").ValueOrDefault ("") ),
				Limit = element.Attribute ("limit").ValueOrDefault (0),
				Sources = BuildSourcesForElement(
					element.Attribute ("source").ValueOrDefault (DEFAULT_SOURCE),
					element.Attribute ("fallbackSource").ValueOrDefault (DEFAULT_SOURCE)
				),
				UpdateIntervalSecs = element.Attribute("updateInterval").ValueOrDefault(-1),
				Tag = element.Attribute("tag").ValueOrDefault(""),
				ShowId = element.Attribute("showId").ValueOrDefault(""),
				TotalCount = element.Attribute("totalCount").ValueOrDefault(""),
				AssetItems = element.Descendants("assetItem").Select((XElement x) => { return new AssetBase().Convert(x, typeof(AssetBase), null, null) as AssetBase; }).ToList()
			};

			return groupItem;
		}

		/// <summary>
		/// Returns one URI per input string, in the same order, so the index keeps the source
		/// before its fallback.
		/// </summary>
		private Uri[] BuildSourcesForElement(params string[] sources) {
			var uris = new Uri[sources.Length];
			for (int i = 0; i < sources.Length; i++) {
				Uri uri = null;
				if(Uri.TryCreate(sources[i], UriKind.Absolute, out uri))
				{
					uris[i] = uri;
				} else {
					uris [i] = new Uri ("unknown://"); // Something that will be used no source but still non-null and not throw a UriFormatException.
				}
			}
			return uris;
		}

	}
}
