/*
 * Registers the app's named visual styles in one straight pass, calling AddStyle on the supplied
 * resource container once per style name. Colour and size values are read back from that same
 * container by key through GetColor and GetDimen, while fonts, image file names and a few fixed
 * colours are written in directly. Composite list, header and button styles are built in locals
 * first and then registered twice: once whole, and again part by part under dotted names such as
 * ".line1" or ".label". The only input besides the container is the _deviceFormFactor field, which
 * picks between phone values and the values used on every other form factor.
 */
using Phoenix.Core;
using Phoenix.Core.Theme;
using Phoenix.Core.Theme.Styles;

namespace Zenvimex.Core
{
    public partial class ResourceContainerHelper : IPhxResourceContainerHelper
    {
        /// <summary>
        /// Fills the container in a fixed order with no loops, early returns or error handling, so
        /// every style below is added on each call. The output depends only on the container's
        /// colour and dimen entries and on _deviceFormFactor. Where a ternary tests "!=
        /// FormFactor.Phone", any form factor other than phone takes the first branch.
        /// </summary>
        public void FillResourceContainerStyles(IPhxResourceContainer container)
        {
            // Colours taken through GetColor follow the theme. Fixed values such as
            // ZenvimexThemeConstants.Color or Color.Transparent, used further down, always stay as
            // written.
            container.AddStyle("style.background", new PhxViewStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            // These base view styles carry nothing but a background colour. Each one reads its own
            // "Primary" key, so background, foreground and divider can be re-themed apart from one
            // another.
            container.AddStyle("style.foreground", new PhxViewStyle { BackgroundColor = container.GetColor("color.foregroundPrimary") });
            container.AddStyle("style.divider", new PhxViewStyle { BackgroundColor = container.GetColor("color.dividerPrimary") });

            // The "color.focusPrimary" key is also read by the badge background, the progress bar
            // fill, the toggle's on-tint, the main menu item's SelectionColor and the live
            // progress highlight. A change to that one colour entry therefore reaches all of those
            // styles together.
            container.AddStyle("style.focus", new PhxViewStyle { BackgroundColor = container.GetColor("color.focusPrimary") });

            // A bar button with an image given only for the Enabled state. No Selected,
            // Highlighted or Disabled image is listed, unlike the button styles further down.
            container.AddStyle("style.backButton", new PhxBarButtonStyle
            {
                ForegroundColor = container.GetColor("color.textPrimary"),
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "back_button.png" } }
            });

            // The badge uses the smallest font size key in this method,
            // "font.size.extra_extra_small_text", and draws bold textPrimary text on the same
            // focusPrimary background as style.focus.
            container.AddStyle("style.badge", new PhxTextStyle
            {
                BackgroundColor = container.GetColor("color.focusPrimary"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Bold,
                FontSize = container.GetDimen("font.size.extra_extra_small_text")
            });

            // A single Enabled image and no colours, so this button is drawn purely from the image
            // file.
            container.AddStyle("style.playButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "play_icon.png" } }
            });

            // Selected and Highlighted both map to "info_icon_selected.png", so of the three
            // states listed only Enabled shows the plain icon.
            container.AddStyle("style.infoButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "info_icon.png" }, { PhxViewState.Selected, "info_icon_selected.png" }, { PhxViewState.Highlighted, "info_icon_selected.png" } },
            });

            // A themed progress bar with a backgroundPrimary track and a focusPrimary fill for the
            // Enabled state. style.buttonProgress below uses fixed colours instead.
            container.AddStyle("style.progress", new PhxProgressStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),

                ProgressColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.focusPrimary") } }
            });

            // Both the track colour and the fill colour here are constants: the track is fully
            // transparent and the fill is WhiteAlpha from the theme constants. The bar therefore
            // looks the same under every theme, and the 3.0 corner radius matches the 3.0 used by
            // the primary buttons.
            container.AddStyle("style.buttonProgress", new PhxProgressStyle
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),

                ProgressColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(ZenvimexThemeConstants.Color.WhiteAlpha) } },

                CornerRadius = 3.0f
            });

            // All four states are filled in for both the background and the title. Enabled,
            // Selected and Highlighted share "color.actionPrimary", so pressing or selecting the
            // button doesn't change its fill, and only Disabled switches to
            // "color.actionPrimaryDisabled". The title stays textPrimary in every state.
            container.AddStyle("style.primaryButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionPrimary") }, { PhxViewState.Selected, container.GetColor("color.actionPrimary") }, { PhxViewState.Highlighted, container.GetColor("color.actionPrimary") }, { PhxViewState.Disabled, container.GetColor("color.actionPrimaryDisabled") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") },
                    { PhxViewState.Disabled, container.GetColor("color.textPrimary") }
                },
                CornerRadius = 3.0f
            });

            // This is the same as style.primaryButton, including the "font.size.medium_text" size
            // key, except that the Disabled background reads "color.actionSecondaryDisabled"
            // rather than "color.actionPrimaryDisabled". To keep the two buttons consistent, a
            // change made to one usually needs to be copied to the other.
            container.AddStyle("style.primaryButtonSmall", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionPrimary") }, { PhxViewState.Selected, container.GetColor("color.actionPrimary") }, { PhxViewState.Highlighted, container.GetColor("color.actionPrimary") }, { PhxViewState.Disabled, container.GetColor("color.actionSecondaryDisabled") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") },
                    { PhxViewState.Disabled, container.GetColor("color.textPrimary") }
                },
                CornerRadius = 3.0f
            });

            // The Selected fill is the themed "color.foreground5", while Highlighted is a fixed
            // black that ignores the theme. Neither selector has a Disabled entry.
            // StyleNames.CancelButton further down repeats this exact selector set.
            container.AddStyle("style.secondaryButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionSecondary") }, { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Highlighted, new PhxColorResource(ZenvimexThemeConstants.Color.Black) } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                },
                CornerRadius = 3.0f
            });

            // This button uses bold text and "color.action3" for all four background states, so
            // its fill never changes with state. The title selector lists Enabled, Selected and
            // Highlighted but not Disabled.
            container.AddStyle("style.button3", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Bold,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.action3") }, { PhxViewState.Selected, container.GetColor("color.action3") }, { PhxViewState.Highlighted, container.GetColor("color.action3") }, { PhxViewState.Disabled, container.GetColor("color.action3") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                },
                CornerRadius = 3.0f
            });

            // The image changes from "plus_icon.png" when Enabled to "tick_icon.png" when
            // Highlighted. This style also sets TemplateImage and a fixed black ForegroundColor,
            // both of which style.altWatchlistButton leaves unset. The 13-point right inset keeps
            // the icon away from the title on that side.
            container.AddStyle("style.watchlistButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Bold,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.action4") }, { PhxViewState.Selected, container.GetColor("color.action4") }, { PhxViewState.Highlighted, container.GetColor("color.action4") }, { PhxViewState.Disabled, container.GetColor("color.action4") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.text5") },
                    { PhxViewState.Selected, container.GetColor("color.text5") },
                    { PhxViewState.Highlighted, container.GetColor("color.text5") }
                },

                Image = new PhxStyleViewState<string>() {
                    { PhxViewState.Enabled, "plus_icon.png" },
                    { PhxViewState.Highlighted, "tick_icon.png" }
                },
                TemplateImage = true,
                ImageEdgeInsets = new PhxInsets
                {
                    Top = 0,
                    Left = 0,
                    Bottom = 0,
                    Right = 13
                },

                ForegroundColor = new PhxColorResource(ZenvimexThemeConstants.Color.Black),
                CornerRadius = 3.0f
            });

            // This differs from style.watchlistButton in several ways: the background is the fixed
            // Smoke constant in every state except Selected, which is the themed foreground5; the
            // title is textPrimary rather than text5; there is no TemplateImage or
            // ForegroundColor; and the top image inset is -2 rather than 0, which moves the icon
            // edge outward by 2 points.
            container.AddStyle("style.altWatchlistButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Bold,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(ZenvimexThemeConstants.Color.Smoke) }, { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Highlighted, new PhxColorResource(ZenvimexThemeConstants.Color.Smoke) }, { PhxViewState.Disabled, new PhxColorResource(ZenvimexThemeConstants.Color.Smoke) } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                },

                Image = new PhxStyleViewState<string>() {
                    { PhxViewState.Enabled, "plus_icon.png" },
                    { PhxViewState.Highlighted, "tick_icon.png" }
                },
                ImageEdgeInsets = new PhxInsets
                {
                    Top = -2,
                    Left = 0,
                    Bottom = 0,
                    Right = 13
                },

                CornerRadius = 3.0f
            });

            // The image switches from "sound_indicator.png" when Enabled to "mute_indicator.png"
            // when Highlighted. The equal 8-point insets on all four sides shrink the image area
            // evenly inside the button.
            container.AddStyle("style.muteButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "sound_indicator.png" }, { PhxViewState.Highlighted, "mute_indicator.png" } },

                ImageEdgeInsets = new PhxInsets
                {
                    Top = 8,
                    Left = 8,
                    Bottom = 8,
                    Right = 8
                }
            });

            // A plain view with a foregroundSecondary fill and a 2.0 corner radius. The same
            // radius is used by style.synopsisActionToolbar.
            container.AddStyle("style.entitlement", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.foregroundSecondary"),

                CornerRadius = 2.0f
            });

            // These image styles each name one fixed file with no per-state variant.
            // "key_lock_icon.png" is used again by style.catalogItemLockIcon, which adds a dimmer
            // background behind it.
            container.AddStyle("style.lockIcon", new PhxImageStyle { Image = "key_lock_icon.png" });
            container.AddStyle("style.parentalControlIcon", new PhxImageStyle { Image = "parental_control_icon.png" });
            container.AddStyle("style.accessoryIndicator", new PhxImageStyle { Image = "right_arrow.png" });

            // style.checkmark always shows "check_mark.png". style.checkSelector uses
            // ImageSelector to show "restricted_icon.png" when Enabled and "check_mark.png" when
            // Highlighted, and the Highlighted image matches the one
            // style.settingsDataUsageSegment uses.
            container.AddStyle("style.checkmark", new PhxImageStyle { Image = "check_mark.png" });
            container.AddStyle("style.checkSelector", new PhxImageStyle {
                ImageSelector = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "restricted_icon.png" }, { PhxViewState.Highlighted, "check_mark.png" } }
            });

            // The on-tint comes from the theme's focus colour and the off tint from foreground5.
            // The thumb is a fixed White constant and does not follow the theme.
            container.AddStyle("style.toggleSwitch", new PhxSwitchStyle
            {
                OnTintColor = container.GetColor("color.focusPrimary"),
                TintColor = container.GetColor("color.foreground5"),
                ThumbColor = new PhxColorResource(ZenvimexThemeConstants.Color.White)
            });

            // Dimmer styles read separate theme keys: "color.dimmerPrimary" and
            // "color.dimmerSecondary". dimmerPrimary is reused by roundedDimmer,
            // dialogBackgroundAlpha, playerDimmer, the lock icon background and the phone popover
            // background.
            container.AddStyle("style.dimmer", new PhxViewStyle { BackgroundColor = container.GetColor("color.dimmerPrimary") });
            container.AddStyle("style.altDimmer", new PhxViewStyle { BackgroundColor = container.GetColor("color.dimmerSecondary") });
            // The same fill as style.dimmer, with a 3.0 corner radius added.
            container.AddStyle("style.roundedDimmer", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.dimmerPrimary"),
                CornerRadius = 3.0f
            });
            
            // style.cancelBarButton and style.closeButton are identical bar buttons except for
            // their Text, which comes from the language constants. The foreground reads
            // "color.action4", the same key the watchlist button uses for its background.
            container.AddStyle("style.cancelBarButton", new PhxBarButtonStyle
            {
                ForegroundColor = container.GetColor("color.action4"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                Text = ZenvimexLanguageConstants.Common.Button_Cancel
            });

            container.AddStyle("style.closeButton", new PhxBarButtonStyle
            {
                ForegroundColor = container.GetColor("color.action4"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                Text = ZenvimexLanguageConstants.Common.Button_Close
            });

            // This style is registered under the StyleNames.CancelButton constant rather than a
            // string literal, so it is a separate entry from "style.cancelBarButton". It copies
            // style.secondaryButton's background and title selectors and corner radius, but uses
            // the "universal_medium_text" size key and adds the Cancel text.
            container.AddStyle(StyleNames.CancelButton, new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.universal_medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionSecondary") }, { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Highlighted, new PhxColorResource(ZenvimexThemeConstants.Color.Black) } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                },
                CornerRadius = 3.0f,
                Text = ZenvimexLanguageConstants.Common.Button_Cancel
            });

            // The down-arrow image style is built once as a local so that the same object can be
            // both the tab's AccessoryStyle and the standalone "style.dropdownTab.accessory"
            // entry. Both therefore start from identical settings.
            var dropdownTabAccessory = new PhxImageStyle
            {
                Image = "down_arrow.png"
            };

            // ManualSelector is set true here, and nowhere else in this method. The horizontal
            // content insets come from the form factor: a phone gets 4 points left and right, and
            // any other device gets 10. The Highlighted and Selected backgrounds share
            // "color.foregroundSecondary", while Enabled matches the plain BackgroundColor.
            container.AddStyle("style.dropdownTab", new PhxButtonStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.backgroundPrimary") }, { PhxViewState.Highlighted, container.GetColor("color.foregroundSecondary") }, { PhxViewState.Selected, container.GetColor("color.foregroundSecondary") } },
                ManualSelector = true,
                
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.standard_text"),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") }
                },
                
                ContentEdgeInsets = new PhxInsets
                {
                    Left = _deviceFormFactor == FormFactor.Phone ? 4 : 10,
                    Right = _deviceFormFactor == FormFactor.Phone ? 4 : 10
                },
                
                CornerRadius = 3.0f,
                AccessoryStyle = dropdownTabAccessory
            });

            // This repeats the tab's font, "standard_text" size key and textPrimary colour as a
            // standalone text style, so a change to the tab's title look needs to be made in both
            // places.
            container.AddStyle("style.dropdownTab.label", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.standard_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            
            // Registers the accessory local built above under its own dotted name, next to the tab
            // and its label.
            container.AddStyle("style.dropdownTab.accessory", dropdownTabAccessory);

            // The search and settings buttons use one image file for all three listed states, so
            // the icon looks the same whether Enabled, Selected or Highlighted.
            container.AddStyle("style.searchButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "magnifying_glass.png" }, { PhxViewState.Selected, "magnifying_glass.png" }, { PhxViewState.Highlighted, "magnifying_glass.png" } }
            });
            
            container.AddStyle("style.settingsButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "settings_icon_selected.png" }, { PhxViewState.Selected, "settings_icon_selected.png" }, { PhxViewState.Highlighted, "settings_icon_selected.png" } }
            });

            // The slider's minimum and maximum tracks use fixed image names, and the thumb uses
            // "volume_thumbImage.png" for all three listed states. No colours are set.
            container.AddStyle("style.volumeSlider", new PhxSliderStyle
            {
                MinimumImage = "progressBar.png",
                MaximumImage = "progressBar_background.png",
                ThumbSelector = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "volume_thumbImage.png" }, { PhxViewState.Selected, "volume_thumbImage.png" }, { PhxViewState.Highlighted, "volume_thumbImage.png" } }
            });

            container.AddStyle("style.volumeIcon", new PhxImageStyle { Image = "volume_control_icon.png" });

            // The image changes from "player_zoom_out.png" when Enabled to "player_zoom_in.png"
            // when Highlighted. This is set through ImageSelector rather than the single Image
            // property the other icons use.
            container.AddStyle("style.zoomIcon", new PhxImageStyle
            {
                ImageSelector = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "player_zoom_out.png" }, { PhxViewState.Highlighted, "player_zoom_in.png" } },
            });

            container.AddStyle("style.hdicon", new PhxImageStyle { Image = "hd_icon.png" });
            container.AddStyle("style.ccicon", new PhxImageStyle { Image = "cc_icon.png" });

            // Unlike every other image name in this method, the launch image is given without a
            // ".png" extension.
            container.AddStyle("style.mainLaunch", new PhxImageStyle { Image = "LaunchImage" });

            container.AddStyle("style.mainContent", new PhxViewStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });

            // The bar's background depends on the form factor: non-phone devices get
            // "color.backgroundPrimary", which matches style.mainContent, and phones get
            // "color.foregroundPrimary". The text uses the "universal_large_text" size key, and
            // the foreground reads "color.foreground3".
            container.AddStyle("style.mainBar",
                new PhxBarStyle
                {
                    BackgroundColor = (_deviceFormFactor != FormFactor.Phone) ? container.GetColor("color.backgroundPrimary") : container.GetColor("color.foregroundPrimary"),
                    ForegroundColor = container.GetColor("color.foreground3"),
                    TextColor = container.GetColor("color.textPrimary"),
                    FontSize = container.GetDimen("font.size.universal_large_text"),
                    Font = ZenvimexThemeConstants.Font.Regular
                });
            // Tabs show textSecondary titles when Enabled and switch to textPrimary when
            // Highlighted or Selected. The "universal_extra_extra_large_text" size key is the
            // largest used by any button here.
            container.AddStyle("style.mainMenuTab", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.universal_extra_extra_large_text"),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }, { PhxViewState.Selected, container.GetColor("color.textPrimary") }, { PhxViewState.Enabled, container.GetColor("color.textSecondary") } }
            });
            // The navigation image is the logo placed in a fixed 116 by 29 frame at origin 0,0.
            // style.mainHeaderLogo below uses the same file with no frame.
            container.AddStyle("style.mainNavigationItem", new PhxNavigationStyle
            {
                NavigationImage = new PhxImageStyle { Image = "zenvimex_logo.png", Frame = new PhxRect { X = 0, Y = 0, Width = 116, Height = 29 } }
            });
            container.AddStyle("style.mainHeaderLogo", new PhxImageStyle
            {
                Image = "zenvimex_logo.png"
            });
            container.AddStyle("style.mainMenu", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            // The hamburger image is the same for all three listed states.
            // style.mainMenuRadialButton reuses this image set and adds an actionPrimary
            // background.
            container.AddStyle("style.mainMenuButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "mini_icon_hamburger_normal.png" }, { PhxViewState.Selected, "mini_icon_hamburger_normal.png" }, { PhxViewState.Highlighted, "mini_icon_hamburger_normal.png" } }
            });
            // A small header label ("universal_extra_small_text") drawn on backgroundSecondary,
            // which sets it apart from the backgroundPrimary menu list.
            container.AddStyle("style.mainMenuHeader", new PhxTextStyle
            {
                BackgroundColor = container.GetColor("color.backgroundSecondary"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_extra_small_text")
            });
            
            // A composite list row. The background is backgroundPrimary when Enabled and
            // foregroundSecondary when Selected or Highlighted, and SelectionColor is the theme
            // focus colour. The line-1 text sets both a plain TextColor and a TextSelector, and
            // the selector brightens the text from textSecondary to textPrimary when Highlighted.
            // The separator is 2 thick, compared with 1 for the search rows.
            var mainMenuItem = new PhxListItemStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.backgroundPrimary") }, { PhxViewState.Selected, container.GetColor("color.foregroundSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.foregroundSecondary") } },
                SelectionColor = container.GetColor("color.focusPrimary"),
                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_small_text"),
                    TextColor = container.GetColor("color.textSecondary"),
                    TextSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") } }
                },
                AccessoryStyle = new PhxImageStyle { Image = "right_arrow.png" },
                
                SeparatorColor = container.GetColor("color.dividerPrimary"),
                SeparatorSize = 2
            };
            // The whole row and its line-1 and accessory parts are registered under
            // "style.mainMenuItem" plus a dotted suffix. The parts are read back from the local's
            // properties, so they get whatever objects the initializer assigned.
            container.AddStyle("style.mainMenuItem", mainMenuItem);
            container.AddStyle("style.mainMenuItem.line1", mainMenuItem.Line1TextStyle);
            container.AddStyle("style.mainMenuItem.accessory", mainMenuItem.AccessoryStyle);

            // Only a foreground colour is given for the search bar, from the "color.foreground4"
            // key.
            container.AddStyle("style.searchBar", new PhxBarStyle { ForegroundColor = container.GetColor("color.foreground4") });
            
            container.AddStyle("style.searchSuggestionsList", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            
            // Suggestion rows have a transparent background, so the backgroundPrimary of
            // style.searchSuggestionsList shows through. They have one line of textPrimary text
            // and a 1-thick dividerPrimary separator.
            var searchSuggestionItem = new PhxListItemStyle
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_medium_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },

                SeparatorColor = container.GetColor("color.dividerPrimary"),
                SeparatorSize = 1
            };
            container.AddStyle("style.searchSuggestionItem", searchSuggestionItem);
            container.AddStyle("style.searchSuggestionItem.line1", searchSuggestionItem.Line1TextStyle);
            // A standalone divider view using the same "color.dividerPrimary" key as the row's
            // SeparatorColor, so both kinds of line take the same colour.
            container.AddStyle("style.searchSuggestionItem.divider", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.dividerPrimary")
            });

            // A composite header with four parts: the header background, a rounded container
            // (foregroundSecondary, radius 5.0), a textPrimary label, and a transparent button
            // with textSecondary title text. Each part is registered separately just below.
            var searchSuggestionHeader = new PhxHeaderStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),

                ContainerStyle = new PhxViewStyle { BackgroundColor = container.GetColor("color.foregroundSecondary"), CornerRadius = 5.0f },

                LabelStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_standard_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },

                ButtonStyle = new PhxButtonStyle
                {
                    BackgroundColor = new PhxColorResource(Color.Transparent),

                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_small_text"),
                    TitleColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textSecondary") } },

                }
            };
            // Registers the header under its base name and its container, label and button parts
            // under dotted suffixes, all read back from the local's properties.
            container.AddStyle("style.searchSuggestionHeader", searchSuggestionHeader);
            container.AddStyle("style.searchSuggestionHeader.container", searchSuggestionHeader.ContainerStyle);
            container.AddStyle("style.searchSuggestionHeader.label", searchSuggestionHeader.LabelStyle);
            container.AddStyle("style.searchSuggestionHeader.button", searchSuggestionHeader.ButtonStyle);

            // The results list sets both a backgroundPrimary background and a dividerPrimary
            // separator colour, whereas the suggestions list sets only a background.
            container.AddStyle("style.searchResultsList", new PhxListStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),
                SeparatorColor = container.GetColor("color.dividerPrimary")
            });

            // Message text in the "universal_large_text" size with textPrimary colour. No
            // background is set.
            container.AddStyle("style.searchMessage", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_large_text")
            });

            // Bold textSecondary titles. Only the Enabled title colour is given, so no other state
            // is listed for the tab.
            container.AddStyle("style.searchTabButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Bold,

                FontSize = container.GetDimen("font.size.universal_standard_text"),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textSecondary") } }
            });
            
            // Both the header and its label fill with "color.foregroundPrimary", so the label
            // blends into the header strip. Only the label is also registered as its own part.
            var searchResultHeader = new PhxHeaderStyle
            {
                BackgroundColor = container.GetColor("color.foregroundPrimary"),

                LabelStyle = new PhxTextStyle
                {
                    BackgroundColor = container.GetColor("color.foregroundPrimary"),
                    TextColor = container.GetColor("color.textPrimary"),
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_small_text")
                }
            };
            container.AddStyle("style.searchResultHeader", searchResultHeader);
            container.AddStyle("style.searchResultHeader.label", searchResultHeader.LabelStyle);

            var searchResultItem = new PhxListItemStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.extra_large_text") : container.GetDimen("font.size.universal_standard_text"),
                    TextColor = container.GetColor("color.text3")
                },
                
                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.universal_large_text") : container.GetDimen("font.size.universal_extra_small_text"),
                    TextColor = container.GetColor("color.text4")
                },
                
                SeparatorColor = container.GetColor("color.dividerPrimary"),
                SeparatorSize = 1.0f
            };
            // The result row, its two text lines and a matching dividerPrimary divider view are
            // registered under the "style.searchResultItem" name.
            container.AddStyle("style.searchResultItem", searchResultItem);
            container.AddStyle("style.searchResultItem.line1", searchResultItem.Line1TextStyle);
            container.AddStyle("style.searchResultItem.line2", searchResultItem.Line2TextStyle);
            container.AddStyle("style.searchResultItem.divider", new PhxViewStyle { BackgroundColor = container.GetColor("color.dividerPrimary") });

            // SectionIndexColor is set only on this list and reads "color.text4", the same key as
            // the secondary catalog text lines.
            container.AddStyle("style.catalogList", new PhxListStyle
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary"),
                SectionIndexColor = container.GetColor("color.text4")
            });
            container.AddStyle("style.catalogTitle", new PhxTextStyle
            {
                TextColor = container.GetColor("color.text3"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.large_text"),
            });
            // Registered with a default-constructed view style, so no property is set. The name
            // exists but has no colour or size of its own.
            container.AddStyle("style.catalogTile", new PhxViewStyle());
            container.AddStyle("style.catalogTileImage", new PhxListItemStyle { BackgroundColor = container.GetColor("color.backgroundSecondary") });
            container.AddStyle("style.catalogItemList", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            container.AddStyle("style.catalogItemGrid", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });

            // The same "see_all_button.png" is used for all three listed states.
            container.AddStyle("style.catalogSeeAll", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "see_all_button.png" }, { PhxViewState.Selected, "see_all_button.png" }, { PhxViewState.Highlighted, "see_all_button.png" } }
            });

            var catalogItem = new PhxListItemStyle
            {
                BackgroundColor = container.GetColor("color.foregroundPrimary"),

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },
                
                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.small_text"),
                    TextColor = container.GetColor("color.text4")
                },
                
                Line3TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.small_text"),
                    TextColor = container.GetColor("color.text4")
                }
            };
            // Registers the catalog row and its first two text lines under "style.catalogItem" and
            // dotted line names.
            container.AddStyle("style.catalogItem", catalogItem);
            container.AddStyle("style.catalogItem.line1", catalogItem.Line1TextStyle);
            container.AddStyle("style.catalogItem.line2", catalogItem.Line2TextStyle);

            var catalogTableItem = new PhxListItemStyle
            {
                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_standard_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },

                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_extra_small_text"),
                    TextColor = container.GetColor("color.text4")
                }
            };
            // The table row and its line styles are registered under "style.catalogTableItem" and
            // dotted line names.
            container.AddStyle("style.catalogTableItem", catalogTableItem);
            container.AddStyle("style.catalogTableItem.line1", catalogTableItem.Line1TextStyle);
            container.AddStyle("style.catalogTableItem.line2", catalogTableItem.Line2TextStyle);
            container.AddStyle("style.catalogTableItem.line3", catalogTableItem.Line2TextStyle);
            
            var catalogTextItem = new PhxListItemStyle
            {
                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },
                
                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textSecondary")
                },
                
                Line3TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textSecondary")
                },
                AccessoryStyle = new PhxImageStyle { Image = "right_arrow.png" }
            };
            container.AddStyle("style.catalogTextItem", catalogTextItem);
            container.AddStyle("style.catalogTextItem.line1", catalogTextItem.Line1TextStyle);
            container.AddStyle("style.catalogTextItem.line2", catalogTextItem.Line2TextStyle);
            container.AddStyle("style.catalogTextItem.line3", catalogTextItem.Line3TextStyle);
            container.AddStyle("style.catalogTextItem.accessory", catalogTextItem.AccessoryStyle);

            // The lock icon file from style.lockIcon, here drawn over a dimmerPrimary background.
            container.AddStyle("style.catalogItemLockIcon", new PhxImageStyle { Image = "key_lock_icon.png", BackgroundColor = container.GetColor("color.dimmerPrimary") });

            // Two header text styles in text4. The grouped header uses
            // "universal_extra_large_text" with a foregroundPrimary fill; the indexed header uses
            // the larger-named "universal_super_text" and sets no background.
            container.AddStyle("style.catalogTextGroupHeaderItem", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_extra_large_text"),
                TextColor = container.GetColor("color.text4"),
                BackgroundColor = container.GetColor("color.foregroundPrimary")
            });

            container.AddStyle("style.catalogTextGroupIndexedHeaderItem", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_super_text"),
                TextColor = container.GetColor("color.text4")
            });
            
            // The segment control itself is transparent in both background and foreground. Each
            // segment's look comes from a PhxTextStyle chosen by view state. The Disabled and
            // Enabled entries are identical (textSecondary on backgroundSecondary); only
            // Highlighted changes, to textPrimary on foreground5.
            container.AddStyle("style.segments", new PhxSegmentStyle
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),
                ForegroundColor = new PhxColorResource(Color.Transparent),
                Segments = new PhxStyleViewState<IPhxTextStyle>() {
                    { PhxViewState.Disabled, new PhxTextStyle
                    {
                        Font = ZenvimexThemeConstants.Font.Regular,
                        FontSize = container.GetDimen("font.size.universal_standard_text"),
                        TextColor = container.GetColor("color.textSecondary"),
                        BackgroundColor = container.GetColor("color.backgroundSecondary"),
                    } },

                    { PhxViewState.Enabled, new PhxTextStyle
                    {
                        Font = ZenvimexThemeConstants.Font.Regular,
                        FontSize = container.GetDimen("font.size.universal_standard_text"),
                        TextColor = container.GetColor("color.textSecondary"),
                        BackgroundColor = container.GetColor("color.backgroundSecondary"),
                    } },

                    { PhxViewState.Highlighted, new PhxTextStyle
                    {
                        Font = ZenvimexThemeConstants.Font.Regular,
                        FontSize = container.GetDimen("font.size.universal_standard_text"),
                        TextColor = container.GetColor("color.textPrimary"),
                        BackgroundColor = container.GetColor("color.foreground5"),
                    } },
                }
            });

            // These two styles split the per-state segment look into a background selector and a
            // label TextSelector, and they repeat the same colour keys as the Segments entries
            // above. Any change to the segment colours has to be made in all three places to keep
            // them in step.
            container.AddStyle("style.segment.background", new PhxViewStyle
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { {PhxViewState.Disabled, container.GetColor("color.backgroundSecondary")}, {PhxViewState.Enabled, container.GetColor("color.backgroundSecondary")}, {PhxViewState.Highlighted, container.GetColor("color.foreground5")} },
            });
            container.AddStyle("style.segment.label", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                TextSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Disabled, container.GetColor("color.textSecondary") }, { PhxViewState.Enabled, container.GetColor("color.textSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") } },

            });

            // The back button for the kids section uses "exit_kids_button.png" for the Enabled
            // state and a foreground3 tint. Its text settings match the cancel and close bar
            // buttons.
            container.AddStyle("style.kidsBackButton", new PhxBarButtonStyle
            {
                ForegroundColor = container.GetColor("color.foreground3"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "exit_kids_button.png" } }
            });
            
            // Live-screen containers: the list sits on backgroundPrimary, the foreground on
            // backgroundSecondary, and the separator, although registered as a list style, carries
            // only a background3 fill.
            container.AddStyle("style.liveList", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            container.AddStyle("style.liveForeground", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundSecondary") });
            container.AddStyle("style.liveChannelListItemSeparator", new PhxListStyle { BackgroundColor = container.GetColor("color.background3") });
            // Channel rows go from backgroundPrimary when Enabled to backgroundSecondary when
            // Highlighted. Nothing else is set.
            container.AddStyle("style.liveChannelListItem", new PhxListItemStyle {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Highlighted, container.GetColor("color.backgroundSecondary") }, { PhxViewState.Enabled, container.GetColor("color.backgroundPrimary") } },
            });
            // The track is themed foreground5. The fill is the fixed Steel constant when Enabled
            // and switches to the theme focus colour only when Highlighted.
            container.AddStyle("style.liveProgress", new PhxProgressStyle
            {
                BackgroundColor = container.GetColor("color.foreground5"),

                ProgressColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(ZenvimexThemeConstants.Color.Steel) }, { PhxViewState.Highlighted, container.GetColor("color.focusPrimary") } }
            });

            // The image shows "player_play_down.png" when Selected and "player_play.png" when
            // Enabled.
            container.AddStyle("style.liveCastPlay", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Selected, "player_play_down.png" }, { PhxViewState.Enabled, "player_play.png" } },
            });

            // Built as a local so that the label style below can copy its font settings. The
            // background steps through foregroundSecondary, foreground5 and background3 for
            // Enabled, Selected and Highlighted, with textPrimary titles throughout, a down-arrow
            // image and a 4.0 radius.
            var liveFilterButton = new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.foregroundSecondary") }, { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Highlighted, container.GetColor("color.background3") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                },
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "down_arrow.png" } },
                CornerRadius = 4.0f
            };
            container.AddStyle("style.liveFilterButton", liveFilterButton);
            // The label takes Font and FontSize directly from the liveFilterButton local, so its
            // size follows the button's "font.size.medium_text" lookup. It adds a textPrimary
            // colour on a transparent background.
            container.AddStyle("style.liveFilterButton.label", new PhxButtonStyle
            {
                Font = liveFilterButton.Font,
                FontSize = liveFilterButton.FontSize,
                TextColor = container.GetColor("color.textPrimary"),
                BackgroundColor = new PhxColorResource(Color.Transparent)
            });
            // Uses the same "down_arrow.png" file as the filter button's Enabled image and the
            // dropdown tab accessory.
            container.AddStyle("style.liveFilterButton.image", new PhxImageStyle { Image = "down_arrow.png" });

            container.AddStyle("style.liveChannelListHeading", new PhxTextStyle
            {
                TextColor = container.GetColor("color.text3"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                Text = "Now"
            });

            // Synopsis text for the live screen gets smaller from the title
            // ("extra_extra_large_text") to the subtitle ("standard_text") and then the
            // description ("medium_text"). The description alone uses textSecondary.
            container.AddStyle("style.liveSynopsisTitle", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.extra_extra_large_text")
            });
            container.AddStyle("style.liveSynopsisSubtitle", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.standard_text")
            });
            container.AddStyle("style.liveSynopsisDescription", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text")
            });
            // The play button is a single gray image. The info button maps both Selected and
            // Highlighted to "info_button_select.png", the same set used later by
            // style.settingsFAQInfoButton.
            container.AddStyle("style.liveSynopsisPlayButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "play_gray_button.png" } },
            });
            container.AddStyle("style.liveSynopsisInfoButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "info_button.png" }, { PhxViewState.Selected, "info_button_select.png" }, { PhxViewState.Highlighted, "info_button_select.png" } },
            });

            // The item label is "extra_small_text" in textSecondary. The item title is
            // "medium_text" with a selector that brightens it to textPrimary when Highlighted.
            container.AddStyle("style.liveItemLabel", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.extra_small_text")
            });
            container.AddStyle("style.liveItemTitle", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),

                TextSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") } }
            });

            // The player and cast areas both fill with "color.background3". The cast text sets
            // only its font, size and a transparent background.
            container.AddStyle("style.livePlayer", new PhxViewStyle { BackgroundColor = container.GetColor("color.background3") });
            container.AddStyle("style.liveCast", new PhxViewStyle { BackgroundColor = container.GetColor("color.background3") });
            container.AddStyle("style.liveCastText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),

                BackgroundColor = new PhxColorResource(Color.Transparent)
            });

            // The button's text comes from the language constants, and the title uses text4 for
            // the Enabled state only.
            container.AddStyle("style.synopsisMoreInfoButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_small_text"),
                Text = ZenvimexLanguageConstants.Common.Button_MoreInfo,
                TitleColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.text4") } },
            });

            // On non-phones the title is bold at "universal_extra_extra_large_text". On a phone it
            // is regular weight at "extra_extra_large_text", so both the font and the size key
            // change with the form factor.
            container.AddStyle("style.synopsisTitle", new PhxTextStyle
            {
                Font = _deviceFormFactor != FormFactor.Phone ? ZenvimexThemeConstants.Font.Bold : ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.universal_extra_extra_large_text") : container.GetDimen("font.size.extra_extra_large_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // The subtitle is "standard_text" on non-phones and "medium_text" on phones, in
            // textPrimary.
            container.AddStyle("style.synopsisSubtitle", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.standard_text") : container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // These synopsis text styles differ only in size key and colour. The description and
            // entitlement use textPrimary at "medium_text" and "universal_medium_text"; the text
            // and small text use textSecondary at "medium_text" and "universal_small_text".
            container.AddStyle("style.synopsisDescription", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.synopsisEntitlement", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_medium_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.synopsisText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textSecondary")
            });
            container.AddStyle("style.synopsisSmallText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_small_text"),
                TextColor = container.GetColor("color.textSecondary")
            });
            // The toolbar uses a foregroundSecondary fill with a 2.0 radius, the same as
            // style.entitlement. The divider reads "color.divider3".
            container.AddStyle("style.synopsisActionToolbar", new PhxBarStyle
            {
                BackgroundColor = container.GetColor("color.foregroundSecondary"),
                CornerRadius = 2.0f
            });
            container.AddStyle("style.synopsisDivider", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.divider3")
            });

            // Synopsis backgrounds: the page is backgroundSecondary, the catalog list
            // backgroundPrimary, and the image placeholder foreground5.
            container.AddStyle("style.synopsisBackground", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.backgroundSecondary")
            });
            
            container.AddStyle("style.synopsisCatalogList", new PhxListStyle { BackgroundColor = container.GetColor("color.backgroundPrimary") });
            container.AddStyle("style.synopsisImage", new PhxImageStyle { BackgroundColor = container.GetColor("color.foreground5") });
            
            // The settings background is backgroundSecondary on non-phones and backgroundPrimary
            // on phones. Foreground, dimmer and divider read fixed theme keys, with
            // "color.dimmer3" and "color.dividerSecondary" being specific to settings.
            container.AddStyle("style.settingsBackground", new PhxViewStyle { BackgroundColor = (_deviceFormFactor != FormFactor.Phone ? container.GetColor("color.backgroundSecondary") : container.GetColor("color.backgroundPrimary"))});
            container.AddStyle("style.settingsForeground", new PhxViewStyle { BackgroundColor = container.GetColor("color.foregroundSecondary")});
            container.AddStyle("style.settingsDimmer", new PhxViewStyle { BackgroundColor = container.GetColor("color.dimmer3")});
            container.AddStyle("style.settingsDivider", new PhxViewStyle { BackgroundColor = container.GetColor("color.dividerSecondary")});
            
            // The settings list has a foregroundSecondary fill and a 4.0 radius, the same radius
            // given to the settings rows.
            container.AddStyle("style.settingsList", new PhxListStyle
            {
                BackgroundColor = container.GetColor("color.foregroundSecondary"),
                
                CornerRadius = 4.0f
            });
            
            // The header and message text styles (this one and style.settingsMessageText) are
            // defined identically. Both use "universal_large_text" on non-phones and
            // "universal_standard_text" on phones, text3 colour, and bold textSecondary links.
            container.AddStyle("style.settingsHeaderText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.universal_large_text") : container.GetDimen("font.size.universal_standard_text"),

                TextColor = container.GetColor("color.text3"),
                LinkColor = container.GetColor("color.textSecondary"),
                LinkFontStyle = PhxFontStyle.Bold
            });
            // The settings title uses "universal_extra_large_text" in textPrimary and does not
            // change with the form factor.
            container.AddStyle("style.settingsTitleText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_extra_large_text"),

                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.settingsMessageText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.universal_large_text") : container.GetDimen("font.size.universal_standard_text"),

                TextColor = container.GetColor("color.text3"),
                LinkColor = container.GetColor("color.textSecondary"),
                LinkFontStyle = PhxFontStyle.Bold
            });
            // Footer text uses a fixed "universal_medium_text" size, text4 colour, and the same
            // bold textSecondary link style as the header and message.
            container.AddStyle("style.settingsFooterText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_medium_text"),

                TextColor = container.GetColor("color.text4"),
                LinkColor = container.GetColor("color.textSecondary"),
                LinkFontStyle = PhxFontStyle.Bold
            });

            var settingsItem = new PhxListItemStyle
            {
                BackgroundColor = container.GetColor("color.foregroundSecondary"),

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_medium_text"),
                    TextColor = container.GetColor("color.text3")
                },

                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.text3")
                },

                Line3TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.universal_extra_small_text"),
                    TextColor = container.GetColor("color.textSecondary")
                },

                CornerRadius = 4.0f,
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(Color.FromArgb(154, 51, 51, 51)) }, { PhxViewState.Highlighted, container.GetColor("color.foregroundSecondary") } }
            };
            // The settings row and each of its three lines are registered under
            // "style.settingsItem" and dotted line names.
            container.AddStyle("style.settingsItem", settingsItem);
            container.AddStyle("style.settingsItem.line1", settingsItem.Line1TextStyle);
            container.AddStyle("style.settingsItem.line2", settingsItem.Line2TextStyle);
            container.AddStyle("style.settingsItem.line3", settingsItem.Line3TextStyle);

            // A fixed colour with an alpha of 190 and the same grey components as the settings
            // row's Enabled fill, so the lock overlay is more opaque than the row (190 against
            // 154).
            container.AddStyle("style.settingsLock", new PhxViewStyle
            {
                BackgroundColor = new PhxColorResource(Color.FromArgb(190, 51, 51, 51))
            });
            
            // Enabled and Disabled look the same (a backgroundSecondary fill with textSecondary
            // titles). Highlighted switches to foreground5 with textPrimary titles and is the only
            // state that shows "check_mark.png", placed using 2-point bottom and right insets.
            container.AddStyle("style.settingsDataUsageSegment", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.backgroundSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.foreground5") }, { PhxViewState.Disabled, container.GetColor("color.backgroundSecondary") } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }, { PhxViewState.Disabled, container.GetColor("color.textSecondary") } },

                Image = new PhxStyleViewState<string>() { { PhxViewState.Highlighted, "check_mark.png" } },
                ImageEdgeInsets = new PhxInsets
                {
                    Top = 0,
                    Left = 0,
                    Bottom = 2,
                    Right = 2

                }
            });

            // This repeats the data usage segment's title colours as a standalone TextSelector, so
            // the two need to change together.
            container.AddStyle("style.settingsDataUsageSegmentTitle", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                TextSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Disabled, container.GetColor("color.textSecondary") }, { PhxViewState.Enabled, container.GetColor("color.textSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") } }
            });

            var settingsFAQItem = new PhxListItemStyle
            {
                BackgroundColor = container.GetColor("color.foregroundSecondary"),

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.small_text") : container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textSecondary")
                },

                Line2TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.small_text") : container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textSecondary"),

                    BackgroundColor = container.GetColor("color.foregroundPrimary")
                }
            };
            // The FAQ row and its lines are registered. The line names here use "Line1" and
            // "Line2" appended directly, without the dotted ".line1" form used elsewhere, so
            // lookups have to use these exact strings.
            container.AddStyle("style.settingsFAQItem", settingsFAQItem);
            container.AddStyle("style.settingsFAQItemLine1", settingsFAQItem.Line1TextStyle);
            container.AddStyle("style.settingsFAQItemLine2", settingsFAQItem.Line2TextStyle);
            
            container.AddStyle("style.settingsFAQInfoButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "info_button.png" }, { PhxViewState.Selected, "info_button_select.png" }, { PhxViewState.Highlighted, "info_button_select.png" } },
            });

            // The email and message fields are defined identically: "large_text" in a fixed Ebony
            // colour on a foreground3 fill, radius 3.0, with text4 hint text.
            container.AddStyle("style.settingsFeedbackEmail", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.large_text"),

                BackgroundColor = container.GetColor("color.foreground3"),
                TextColor = new PhxColorResource(ZenvimexThemeConstants.Color.Ebony),
                CornerRadius = 3.0f,
                HintColor = container.GetColor("color.text4")
            });
            container.AddStyle("style.settingsFeedbackMessage", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.large_text"),

                BackgroundColor = container.GetColor("color.foreground3"),
                TextColor = new PhxColorResource(ZenvimexThemeConstants.Color.Ebony),
                CornerRadius = 3.0f,
                HintColor = container.GetColor("color.text4")
            });
            // The send button and the bar-button version below share the title and background
            // selectors. Enabled uses actionPrimary, and Disabled uses a fixed Color.FromArgb(154,
            // 255, 80, 80), which has an alpha of 154. The bar version adds foreground and text
            // colours and a fixed 64 by 30 frame at the origin.
            container.AddStyle("style.settingsFeedbackButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.universal_standard_text"),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") }
                },
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.actionPrimary") },
                    { PhxViewState.Disabled, new PhxColorResource(Color.FromArgb(154, 255, 80, 80)) }
                },

                Text = "Send",
                CornerRadius = 4.0f
            });
            container.AddStyle("style.settingsFeedbackBarButton", new PhxBarButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") }
                },
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.actionPrimary") },
                    { PhxViewState.Disabled, new PhxColorResource(Color.FromArgb(154, 255, 80, 80)) }
                },

                ForegroundColor = container.GetColor("color.foreground3"),
                TextColor = container.GetColor("color.textPrimary"),
                Text = "Send",
                Frame = new PhxRect { X = 0, Y = 0, Width = 64, Height = 30 },

                CornerRadius = 4.0f
            });

            // Terms text in "standard_text" and textPrimary, without any link styling.
            container.AddStyle("style.settingsTermsConditionsText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.standard_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            
            // Dialog error text is a fixed Color.Red at the smallest universal size key, so it
            // does not follow the theme.
            container.AddStyle("style.dialogErrorText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,

                FontSize = container.GetDimen("font.size.universal_extra_extra_small_text"),
                TextColor = new PhxColorResource(Color.Red)
            });
            
            // The login and PIN error styles differ only in size key ("extra_small_text" versus
            // "medium_text"). Both use text3 on "color.backgroundError".
            container.AddStyle("style.loginErrorText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.extra_small_text"),
                TextColor = container.GetColor("color.text3"),
                BackgroundColor = container.GetColor("color.backgroundError")
            });
            container.AddStyle("style.pinErrorText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.text3"),
                BackgroundColor = container.GetColor("color.backgroundError")
            });
            
            // Dialog layers: the window is background3; the background follows the same phone rule
            // as style.settingsBackground; the alpha layer is dimmerPrimary; and the foreground is
            // foregroundSecondary.
            container.AddStyle("style.dialogWindow", new PhxViewStyle { BackgroundColor = container.GetColor("color.background3")});
            container.AddStyle("style.dialogBackground", new PhxViewStyle {
                BackgroundColor = (_deviceFormFactor != FormFactor.Phone ? container.GetColor("color.backgroundSecondary") : container.GetColor("color.backgroundPrimary"))
            });
            container.AddStyle("style.dialogBackgroundAlpha", new PhxViewStyle { BackgroundColor = container.GetColor("color.dimmerPrimary")});
            container.AddStyle("style.dialogForeground", new PhxViewStyle { BackgroundColor = container.GetColor("color.foregroundSecondary")});
            // The close button is a single Enabled image with no colour settings.
            container.AddStyle("style.dialogCloseButton", new PhxButtonStyle { Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "close_dialog.png" } }});
            // Of all the bar styles in this method, only this one sets ShadowColor, from
            // "color.shadowPrimary". Its font size and colours otherwise match style.mainBar's
            // phone branch.
            container.AddStyle("style.dialogBar", new PhxBarStyle {
                BackgroundColor = container.GetColor("color.foregroundPrimary"),
                ForegroundColor = container.GetColor("color.foreground3"),
                TextColor = container.GetColor("color.textPrimary"),
                ShadowColor = container.GetColor("color.shadowPrimary"),
                FontSize = container.GetDimen("font.size.universal_large_text"),
                Font = ZenvimexThemeConstants.Font.Regular
            });
            
            // The dialog title is bold "large_text". The message is regular "medium_text" with
            // bold textSecondary links, in the same way as the settings text styles.
            container.AddStyle("style.dialogTitleText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Bold,
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.dialogMessageText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
                LinkColor = container.GetColor("color.textSecondary"),
                LinkFontStyle = PhxFontStyle.Bold
            });
            
            container.AddStyle("style.dialogDivider", new PhxViewStyle { BackgroundColor = container.GetColor("color.divider3")});

            // The username and password fields are defined identically: "large_text" in text5 on a
            // foreground3 fill with radius 3.0 and textSecondary hints.
            container.AddStyle("style.loginUsername", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.large_text"),
                BackgroundColor = container.GetColor("color.foreground3"),
                CornerRadius = 3.0f,
                TextColor = container.GetColor("color.text5"),
                HintColor = container.GetColor("color.textSecondary")
            });
            container.AddStyle("style.loginPassword", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.large_text"),
                BackgroundColor = container.GetColor("color.foreground3"),
                CornerRadius = 3.0f,
                TextColor = container.GetColor("color.text5"),
                HintColor = container.GetColor("color.textSecondary")
            });
            // A text-only toggle button on a transparent background, with textSecondary titles for
            // the Enabled state only.
            container.AddStyle("style.loginShowPasswordButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.medium_text"),
                BackgroundColor = new PhxColorResource(Color.Transparent),

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textSecondary") }
                }
            });
            
            // The modal bar gets a foreground3 foreground and a foregroundPrimary background, and
            // no text or font settings.
            container.AddStyle("style.modalNavigationBar", new PhxBarStyle
            {
                ForegroundColor = container.GetColor("color.foreground3"),
                BackgroundColor = container.GetColor("color.foregroundPrimary")
            });
            
            // The PIN box is a foreground3 rounded container with a 4.0 radius.
            container.AddStyle("style.pinContainer", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.foreground3"),
                CornerRadius = 4.0f
            });
            // The font size here is built directly from a value of 36 through
            // PhxDimenResource.WithValue, rather than looked up by key through GetDimen like every
            // other size in this method. The placeholder text is four underscores separated by
            // spaces.
            container.AddStyle("style.pinUnderline", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = (new PhxDimenResource()).WithValue(36f) as IPhxDimenResource,
                Text = "_ _ _ _"
            });
            // The PIN pad uses the fixed Concrete constant rather than a theme key.
            container.AddStyle("style.pinPad", new PhxViewStyle { BackgroundColor = new PhxColorResource(ZenvimexThemeConstants.Color.Concrete) });
            container.AddStyle("style.pinMessageText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_medium_text"),
                TextColor = container.GetColor("color.textSecondary")
            });
            // The key text is "large_text" on non-phones and "extra_large_text" on phones, so the
            // phone is given the larger-named key. The background selector follows the secondary
            // button pattern but starts from foregroundSecondary, with a fixed black Highlighted
            // state.
            container.AddStyle("style.pinPadButton", new PhxButtonStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.large_text") : container.GetDimen("font.size.extra_large_text"),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.foregroundSecondary") }, { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Highlighted, new PhxColorResource(ZenvimexThemeConstants.Color.Black) } },

                TitleColor = new PhxStyleViewState<IPhxColorResource>() {
                    { PhxViewState.Enabled, container.GetColor("color.textPrimary") },
                    { PhxViewState.Selected, container.GetColor("color.textPrimary") },
                    { PhxViewState.Highlighted, container.GetColor("color.textPrimary") }
                }
            });
            // Back key: foregroundPrimary when Enabled and foreground5 when Selected, with a
            // single Enabled image.
            container.AddStyle("style.pinBackButton", new PhxButtonStyle
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Selected, container.GetColor("color.foreground5") }, { PhxViewState.Enabled, container.GetColor("color.foregroundPrimary") } },
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "pin_back_button.png" } }
            });
            // The action key uses actionPrimary for Enabled and Selected, and a fixed Charcoal
            // constant when Disabled. It sets no image or title colour.
            container.AddStyle("style.pinActionButton", new PhxButtonStyle
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionPrimary") }, { PhxViewState.Selected, container.GetColor("color.actionPrimary") }, { PhxViewState.Disabled, new PhxColorResource(ZenvimexThemeConstants.Color.Charcoal) } }
            });
            // Sets the link colour to textPrimary and the HighlightColor to the fixed Ebony
            // constant. No plain TextColor is given.
            container.AddStyle("style.pinForgotText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_medium_text"),

                HighlightColor = new PhxColorResource(ZenvimexThemeConstants.Color.Ebony),
                LinkColor = container.GetColor("color.textPrimary")
            });

            // The size comes from the dedicated "font.size.pintext" dimen key, used nowhere else
            // here.
            container.AddStyle("style.pinText", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.pintext")
            });

            // On non-phones the popover background is fully transparent. On phones it is
            // dimmerPrimary, so only phones dim the content behind.
            container.AddStyle("style.popoverBackground", new PhxViewStyle { BackgroundColor = _deviceFormFactor != FormFactor.Phone ? new PhxColorResource(Color.Transparent) : container.GetColor("color.dimmerPrimary")});
            container.AddStyle("style.popoverPointer", new PhxImageStyle { Image = "popover_pointer.png" });
            container.AddStyle("style.popoverList", new PhxListStyle
            {
                CornerRadius = 4.0f,
                BackgroundColor = container.GetColor("color.foregroundSecondary")
            });
            // This ternary tests "== FormFactor.Phone", the reverse of most checks above: phones
            // get foregroundSecondary and every other device gets a transparent fill. The Selected
            // state is a fixed Color.FromArgb(124, 68, 68, 68), which has an alpha of 124, while
            // Enabled stays transparent.
            var popoverItem = new PhxListItemStyle
            {
                BackgroundColor = _deviceFormFactor == FormFactor.Phone ? container.GetColor("color.foregroundSecondary") : new PhxColorResource(Color.Transparent),

                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(Color.Transparent) }, { PhxViewState.Selected, new PhxColorResource(Color.FromArgb(124, 68, 68, 68)) } },

                Line1TextStyle = new PhxTextStyle
                {
                    Font = ZenvimexThemeConstants.Font.Regular,
                    FontSize = container.GetDimen("font.size.medium_text"),
                    TextColor = container.GetColor("color.textPrimary")
                },
                
                SeparatorColor = container.GetColor("color.dividerSecondary"),
                
            };
            container.AddStyle("style.popoverItem", popoverItem);
            container.AddStyle("style.popoverItem.line1", popoverItem.Line1TextStyle);

            // A separate foregroundSecondary background view for popover items, matching
            // style.popoverList's fill, plus a dividerSecondary divider that matches the item
            // separator.
            container.AddStyle("style.popoverItem.background", new PhxViewStyle { BackgroundColor = container.GetColor("color.foregroundSecondary") });

            container.AddStyle("style.popoverDivider", new PhxViewStyle { BackgroundColor = container.GetColor("color.dividerSecondary") });
            
            // The same thumb image is used for all three listed states. The filled part is the
            // fixed Steel constant, as in style.liveProgress's Enabled fill, and the unfilled part
            // is themed foreground5. The slider background is transparent with a 4.0 radius.
            container.AddStyle("style.playerSlider", new PhxSliderStyle()
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),
                ThumbSelector = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "player_indicator_icon.png" }, { PhxViewState.Highlighted, "player_indicator_icon.png" }, { PhxViewState.Selected, "player_indicator_icon.png" } },
                CornerRadius = 4.0f,
                MinimumTintColor = new PhxColorResource(ZenvimexThemeConstants.Color.Steel),
                MaximumTintColor = container.GetColor("color.foreground5"),
            });
            // Like the FAQ rows, larger devices use "small_text" and phones use "medium_text". The
            // text starts from ZenvimexLanguageConstants.Player.SliderTimeDefault until a real
            // time is set.
            container.AddStyle("style.playerSliderText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = _deviceFormFactor != FormFactor.Phone ? container.GetDimen("font.size.small_text") : container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.text3"),
                Text = ZenvimexLanguageConstants.Player.SliderTimeDefault
            });
            // The player dimmer reads dimmerPrimary, like style.dimmer.
            container.AddStyle("style.playerDimmer", new PhxViewStyle
            {
                BackgroundColor = container.GetColor("color.dimmerPrimary")
            });
            // The player title sets only a font and "universal_large_text" size, with no colour or
            // background.
            container.AddStyle("style.playerTitleText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_large_text")
            });
            // Slate text is textPrimary on backgroundPrimary at "universal_medium_text".
            container.AddStyle("style.playerSlateText", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
                BackgroundColor = container.GetColor("color.backgroundPrimary")
            });

            // The clickthrough bar button takes its text from the language constants and shows
            // "learn_more_icon.png" when Enabled. It otherwise follows the bar button pattern of
            // style.kidsBackButton.
            container.AddStyle("style.playerClickthrough", new PhxBarButtonStyle
            {
                ForegroundColor = container.GetColor("color.foreground3"),
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                Text = ZenvimexLanguageConstants.Player.ClickthroughText,
                Image = new PhxStyleViewState<string> { { PhxViewState.Enabled, "learn_more_icon.png" } }
            });
            
            // The play/pause and fullscreen buttons each swap image between Enabled and
            // Highlighted (play to pause, fullscreen on to off). The next-episode button has a
            // single Enabled image.
            container.AddStyle("style.playerPlayPauseButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string> { { PhxViewState.Enabled, "player_play.png" }, { PhxViewState.Highlighted, "player_pause.png" } }
            });
            container.AddStyle("style.playerFullscreenButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string> { { PhxViewState.Enabled, "player_fullscreen_on.png" }, { PhxViewState.Highlighted, "player_fullscreen_off.png" } }
            });
            container.AddStyle("style.playerNextEpisodeButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string> { { PhxViewState.Enabled, "next_ep_button.png" } }
            });
            
            // The prompt is a rounded (4.0) foregroundSecondary text box in textPrimary at
            // "universal_standard_text".
            container.AddStyle("style.externalDisplayPrompt", new PhxTextStyle
            {
                Font = ZenvimexThemeConstants.Font.Regular,
                FontSize = container.GetDimen("font.size.universal_standard_text"),
                TextColor = container.GetColor("color.textPrimary"),
                BackgroundColor = container.GetColor("color.foregroundSecondary"),
                CornerRadius = 4.0f
            });

            // Reuses style.mainMenuButton's hamburger image set and adds an actionPrimary
            // background.
            container.AddStyle("style.mainMenuRadialButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "mini_icon_hamburger_normal.png" }, { PhxViewState.Selected, "mini_icon_hamburger_normal.png" }, { PhxViewState.Highlighted, "mini_icon_hamburger_normal.png" } },
                BackgroundColor = container.GetColor("color.actionPrimary")
            });
            // Radial items go from actionSecondary when Enabled to actionPrimary when Highlighted,
            // with a foreground3 foreground.
            container.AddStyle("style.mainMenuRadialItem", new PhxButtonStyle
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.actionSecondary") }, { PhxViewState.Highlighted, container.GetColor("color.actionPrimary") } },
                ForegroundColor = container.GetColor("color.foreground3")
            });

            // Values chosen by form factor: ScrimVisibleHeightTrigger is 150 on non-phones and 100
            // on phones, and ImageHeightPercent is 0.25f on non-phones and 0.3f on phones. The
            // content has only a 10-point bottom inset, and both the scrim and background read
            // foregroundSecondary.
            container.AddStyle("style.mainCollapsingMenu", new PhxCollapsingMenuStyle
            {
                ContentEdgeInsets = new PhxInsets { Bottom = 10, Top = 0, Left = 0, Right = 0 },
                ContentScrimColor = container.GetColor("color.foregroundSecondary"),
                ScrimVisibleHeightTrigger = _deviceFormFactor != FormFactor.Phone ? 150 : 100,
                BackgroundColor = container.GetColor("color.foregroundSecondary"),

                ImageHeightPercent = _deviceFormFactor != FormFactor.Phone ? 0.25f : 0.3f
            });
            // Only the dimen key is chosen here: "universal_large_text" on non-phones and
            // "universal_medium_text" on phones. It is then looked up once in the tab style below.
            var menuFont = _deviceFormFactor != FormFactor.Phone ? "font.size.universal_large_text" : "font.size.universal_medium_text";
            // The tabs use bold all-caps text in textPrimary for both Enabled and Highlighted.
            // Spacing is 10, and the insets are 15 on every side except a left inset of 0. The
            // header image is 40 on non-phones and 30 on phones, the height is 70 or 60, and
            // scrolling is set to Manual.
            container.AddStyle("style.mainCollapsingMenuTab", new PhxTabMenuLayoutStyle
            {
                ContentEdgeInsets = new PhxInsets { Top = 15, Right = 15, Bottom = 15, Left = 0 },
                TextColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, container.GetColor("color.textPrimary") }, { PhxViewState.Highlighted, container.GetColor("color.textPrimary") } },
                Spacing = 10,
                TextAllCaps = true,
                HeaderImageSize = _deviceFormFactor != FormFactor.Phone ? 40 : 30,
                Height = _deviceFormFactor != FormFactor.Phone ? 70 : 60,
                ScrollMode = PhxMenuScrollMode.Manual,
                Font = ZenvimexThemeConstants.Font.Bold,
                FontSize = container.GetDimen(menuFont)
            });

            // The page title is bold "universal_extra_large_text" in textPrimary.
            container.AddStyle("style.pageTitle", new PhxTextStyle
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = ZenvimexThemeConstants.Font.Bold,
                FontSize = container.GetDimen("font.size.universal_extra_large_text")
            });
            // Only one of the two branches runs, so "style.remoteRecordButton" is added once per
            // call, with either the "_small" image set on a phone or the "_wide" set on any other
            // device. These are the only styles here that list a Focused state, and it shares its
            // tick image with Highlighted.
            if (_deviceFormFactor == FormFactor.Phone)
            {
                container.AddStyle("style.remoteRecordButton", new PhxButtonStyle
                {
                    Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "r_small.png" }, { PhxViewState.Highlighted, "r_tick_small.png" }, { PhxViewState.Focused, "r_tick_small.png" }, { PhxViewState.Selected, "r_small.png" } }
                });
            }
            else
            {
                container.AddStyle("style.remoteRecordButton", new PhxButtonStyle
                {
                    Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "r_wide.png" }, { PhxViewState.Highlighted, "r_tick_wide.png" }, { PhxViewState.Focused, "r_tick_wide.png" }, { PhxViewState.Selected, "r_wide.png" } }
                });
            }

            // The play icon is drawn with TemplateImage set and a fixed orange ForegroundColor.
            // The progress style below uses the same orange for its fill on a transparent track,
            // so the two stay in step only if both are changed.
            container.AddStyle("style.progressPlayButton", new PhxButtonStyle
            {
                Image = new PhxStyleViewState<string>() { { PhxViewState.Enabled, "progress_play.png" } },
                TemplateImage = true,

                ForegroundColor = new PhxColorResource(Color.Orange)
            });
            container.AddStyle("style.progressPlayProgress", new PhxProgressStyle
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),

                ProgressColor = new PhxStyleViewState<IPhxColorResource>() { { PhxViewState.Enabled, new PhxColorResource(Color.Orange) } }
            });
            
            // The two indicator styles differ only in Large, and both use fixed white.
            container.AddStyle("style.activityIndicator", new PhxActivityIndicatorStyle { Color = new PhxColorResource(Color.White), Large = false });
            container.AddStyle("style.activityIndicatorLarge", new PhxActivityIndicatorStyle { Color = new PhxColorResource(Color.White), Large = true });
        }
    }
}
