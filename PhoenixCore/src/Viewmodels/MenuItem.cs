using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// A menu entry of the setup bundle: where it shows (<see cref="MenuLocation"/>), its text
    /// and images, and the route it navigates to (<see cref="DeepLinkPath"/>). An instance also
    /// serves as the converter that reads items from the bundle (<see cref="Convert"/>).
    /// </summary>
    /// <remarks>
    /// Bundle format, JSON object or XML element <c>menuItem</c> with the same names as attributes:
    /// <c>id</c> (a <see cref="MenuItemIdentifier"/> name), <c>text</c>, <c>image</c>,
    /// <c>titleImageSelected</c>, <c>headerImage</c>, <c>headerDisplayMode</c>, <c>location</c> (a <see cref="MenuLocation"/>
    /// name), <c>deepLinkPath</c>, <c>presentationStyle</c>, <c>accessibilityId</c>,
    /// <c>accessibilityText</c>, <c>selected</c>, <c>authVisibility</c>, <c>supportedToolbarItems</c> and
    /// <c>entitlements</c> (a JSON array or a comma-separated list).
    /// </remarks>
    public partial class MenuItem : MvxNotifyPropertyChanged
    {
        private bool _selected;

        public MenuItem()
        {
            SupportedToolbarItems = new List<MenuItemIdentifier>();
            Entitlements = new List<string>();
            Enum.TryParse("ALL", true, out AuthVisibility visibility);
            AuthVisibility = visibility;
        }

        public MenuItemIdentifier MenuItemId { get; set; }

        public string Text { get; set; }

        /// <summary>The icon's file name, e.g. "Home.png".</summary>
        public string Image { get; set; }

        /// <summary>The title image shown while the item's page is open (e.g. the kids logo).</summary>
        public string TitleImageSelected { get; set; }

        public string HeaderImage { get; set; }

        public HeaderDisplayMode HeaderDisplayMode { get; set; }

        public MenuLocation MenuLocation { get; set; }

        /// <summary>The navigation route the item opens, e.g. "home" or "anytime?isTab=true".</summary>
        public string DeepLinkPath { get; set; }

        public MenuPresentationStyle PresentationStyle { get; set; }

        /// <summary>A stable name for tests and accessibility, e.g. "HOMEMenuItem".</summary>
        public string AccessibilityId { get; set; }

        /// <summary>What a screen reader says for the item; its text when the bundle gives none.</summary>
        public string AccessibilityText { get; set; }

        /// <summary>Whether the item shows for signed-in users, signed-out users or all.</summary>
        public AuthVisibility AuthVisibility { get; set; }

        /// <summary>Entitlement codes of which the user needs one; empty means everyone.</summary>
        public List<string> Entitlements { get; set; }

        /// <summary>The toolbar items offered while this (main menu) item is the current page.</summary>
        public List<MenuItemIdentifier> SupportedToolbarItems { get; set; }

        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        /// <summary>
        /// Reads one menu item from a JSON token or an XML element of the setup bundle; throws
        /// <see cref="FormatException"/> for anything else or an item without text and route.
        /// </summary>
        public MenuItem Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Func<string, string> read;
            Func<string, IEnumerable<string>> readList;

            if (value is JObject json)
            {
                read = name => ReadJson(json, name);
                readList = name => ReadJsonList(json, name);
            }
            else if (value is XElement xml)
            {
                read = name => (string)xml.Attribute(name) ?? (string)xml.Element(name);
                readList = name => SplitList(read(name));
            }
            else
            {
                throw new FormatException("A menu item is read from a JSON object or an XML element, not " + (value?.GetType().Name ?? "null"));
            }

            var item = new MenuItem
            {
                Text = read("text"),
                Image = read("image"),
                TitleImageSelected = read("titleImageSelected"),
                HeaderImage = read("headerImage"),
                DeepLinkPath = read("deepLinkPath"),
                AccessibilityId = read("accessibilityId"),
                AccessibilityText = read("accessibilityText"),
                MenuItemId = ParseEnum(read("id"), MenuItemIdentifier.Unknown),
                MenuLocation = ParseEnum(read("location"), MenuLocation.Unknown),
                HeaderDisplayMode = ParseEnum(read("headerDisplayMode"), HeaderDisplayMode.Hidden),
                PresentationStyle = ParseEnum(read("presentationStyle"), default(MenuPresentationStyle)),
                Selected = string.Equals(read("selected"), "true", StringComparison.OrdinalIgnoreCase),
            };

            var authVisibility = read("authVisibility");
            if (!string.IsNullOrEmpty(authVisibility))
            {
                item.AuthVisibility = ParseEnum(authVisibility, item.AuthVisibility);
            }

            item.SupportedToolbarItems = readList("supportedToolbarItems")
                .Select(x => ParseEnum(x, MenuItemIdentifier.Unknown))
                .Where(x => x != MenuItemIdentifier.Unknown)
                .ToList();
            item.Entitlements = readList("entitlements").ToList();

            if (string.IsNullOrEmpty(item.Text) && string.IsNullOrEmpty(item.DeepLinkPath) && item.MenuItemId != MenuItemIdentifier.SeparatorMenuItem)
            {
                throw new FormatException("A menu item needs a text or a deep link path");
            }

            if (string.IsNullOrEmpty(item.AccessibilityText))
            {
                item.AccessibilityText = item.Text;
            }

            if (string.IsNullOrEmpty(item.AccessibilityId))
            {
                // Derived from the text: "Kids" gives "KIDSMenuItem".
                var name = item.Text ?? item.MenuItemId.ToString();
                item.AccessibilityId = new string(name.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant() + "MenuItem";
            }

            return item;
        }

        public override string ToString()
        {
            return "[MenuItem: " + MenuItemId + ", " + Text + ", " + MenuLocation + ", " + DeepLinkPath + "]";
        }

        private static string ReadJson(JObject json, string name)
        {
            var token = json.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }

            return token.Type == JTokenType.Boolean ? token.ToString().ToLowerInvariant() : token.ToString();
        }

        private static IEnumerable<string> ReadJsonList(JObject json, string name)
        {
            var token = json.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (token is JArray array)
            {
                return array.Where(x => x.Type != JTokenType.Null).Select(x => x.ToString().Trim()).Where(x => x.Length > 0);
            }

            return SplitList(token?.ToString());
        }

        private static IEnumerable<string> SplitList(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Enumerable.Empty<string>();
            }

            return value.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0);
        }

        private static TEnum ParseEnum<TEnum>(string value, TEnum fallback) where TEnum : struct
        {
            TEnum parsed;
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse(value.Trim(), true, out parsed))
            {
                return parsed;
            }

            return fallback;
        }
    }
}
