/*
 * Builds the Zenvimex theme by writing named colors, then font sizes, then view styles into a
 * caller-supplied IPhxResourceContainer. FillResourceContainer runs the three fill steps in that
 * order. The order matters because each style is built by looking up colors and dimens already
 * stored in the same container under string keys such as "color.textPrimary" or
 * "font.size.large_text". The palette maps role keys to constants from ZenvimexThemeConstants,
 * Color or PhxThemeConstants, and the dimen table holds numeric font sizes. A few styles build
 * resources inline from constants or literal sizes, so they do not follow later edits to the keyed
 * entries.
 */
using Phoenix.Core;
using Phoenix.Core.Theme;

namespace Zenvimex.Core
{
    /// <summary>
    /// Has no fields, so one instance can fill any number of containers; each call writes only into
    /// the container it is passed.
    /// </summary>
    public class TVResourceContainerHelper : IPhxResourceContainerHelper
    {
        /// <summary>
        /// Colors go in first, then dimens, then styles. Styles call GetColor and GetDimen while
        /// each style object is being created, so running FillResourceContainerStyles before the
        /// other two would look up keys that are not yet in the container.
        /// </summary>
        public void FillResourceContainer(IPhxResourceContainer container)
        {
            FillResourceContainerPalette(container);
            FillResourceContainerDimens(container);
            FillResourceContainerStyles(container);

            var x = container as PhxResourceContainer;
            x.ToJson();
            x.ToOutline();
        }

        /// <summary>
        /// Every entry passes the same string as the container key and to WithKey, so a resource
        /// fetched by key reports that same key; an edit must change both strings together. Several
        /// keys share one constant: foregroundPrimary and textPrimary are both White, and
        /// actionPrimarySelected, text3 and dividerPrimary are all Steel. Changing one key's
        /// constant leaves the other keys as they are.
        /// </summary>
        public void FillResourceContainerPalette(IPhxResourceContainer container)
        {
            // Three background levels: Black, Ebony and Dark. backgroundPrimary paints
            // style.background. backgroundSecondary fills catalog items, catalog tile images and
            // the Focused state of style.liveChannel. background3 is used only as the track of
            // style.altprogress.
            container.AddColor("color.backgroundPrimary", new PhxColorResource()
                .WithKey("color.backgroundPrimary")
                .WithValue(ZenvimexThemeConstants.Color.Black) as IPhxColorResource);
            container.AddColor("color.backgroundSecondary", new PhxColorResource()
                .WithKey("color.backgroundSecondary")
                .WithValue(ZenvimexThemeConstants.Color.Ebony) as IPhxColorResource);
            container.AddColor("color.background3", new PhxColorResource()
                .WithKey("color.background3")
                .WithValue(ZenvimexThemeConstants.Color.Dark) as IPhxColorResource);
            container.AddColor("color.foregroundPrimary", new PhxColorResource()
                .WithKey("color.foregroundPrimary")
                .WithValue(ZenvimexThemeConstants.Color.White) as IPhxColorResource);
            // Smoke is the None (resting) background in style.catalogItem.selector, both primary
            // button styles, style.pinPadButton and style.liveProgram.
            container.AddColor("color.actionPrimary", new PhxColorResource()
                .WithKey("color.actionPrimary")
                .WithValue(ZenvimexThemeConstants.Color.Smoke) as IPhxColorResource);
            // Maps to Color.Transparent, so any selector state pointing here shows no fill.
            // Examples are None in style.mainMenu.focus and style.focusSelector, and
            // FocusedAndSiblingHasFocus in the button and catalog item selectors.
            container.AddColor("color.actionPrimaryDisabled", new PhxColorResource()
                .WithKey("color.actionPrimaryDisabled")
                .WithValue(Color.Transparent) as IPhxColorResource);
            container.AddColor("color.actionPrimarySelected", new PhxColorResource()
                .WithKey("color.actionPrimarySelected")
                .WithValue(ZenvimexThemeConstants.Color.Steel) as IPhxColorResource);
            // The text color that most text styles, and most button title states, read.
            container.AddColor("color.textPrimary", new PhxColorResource()
                .WithKey("color.textPrimary")
                .WithValue(ZenvimexThemeConstants.Color.White) as IPhxColorResource);
            container.AddColor("color.textSecondary", new PhxColorResource()
                .WithKey("color.textSecondary")
                .WithValue(ZenvimexThemeConstants.Color.Silver) as IPhxColorResource);
            // Steel, the same constant as actionPrimarySelected. It colors unselected main menu
            // item text, style.synopsisOtherText and one title state of style.primaryButtonSmall.
            container.AddColor("color.text3", new PhxColorResource()
                .WithKey("color.text3")
                .WithValue(ZenvimexThemeConstants.Color.Steel) as IPhxColorResource);
            // Iron is read through this key by style.searchInputText and style.dialogErrorText.
            // style.progress builds its track from Iron directly, so recoloring this key does not
            // change that track.
            container.AddColor("color.text4", new PhxColorResource()
                .WithKey("color.text4")
                .WithValue(ZenvimexThemeConstants.Color.Iron) as IPhxColorResource);
            // dividerPrimary backs style.divider, while dividerSecondary (Smoke) backs
            // style.synopsisDivider and style.settingsDivider.
            container.AddColor("color.dividerPrimary", new PhxColorResource()
                .WithKey("color.dividerPrimary")
                .WithValue(ZenvimexThemeConstants.Color.Steel) as IPhxColorResource);
            container.AddColor("color.dividerSecondary", new PhxColorResource()
                .WithKey("color.dividerSecondary")
                .WithValue(ZenvimexThemeConstants.Color.Smoke) as IPhxColorResource);
            // Comes from the Phx theme constants rather than the Zenvimex palette.
            // style.liveChannel builds its own resource from the same constant instead of using
            // this key.
            container.AddColor("color.dimmerPrimary", new PhxColorResource()
                .WithKey("color.dimmerPrimary")
                .WithValue(PhxThemeConstants.Named.Dimmer) as IPhxColorResource);
            // Orange is the main focus highlight. Nearly every selector maps its focused states
            // here, and it is also the fill of style.focus and style.altprogress.
            container.AddColor("color.focusPrimary", new PhxColorResource()
                .WithKey("color.focusPrimary")
                .WithValue(ZenvimexThemeConstants.Color.Orange) as IPhxColorResource);
            // Gray is read only by the Selected state of style.mainMenu.focus.
            container.AddColor("color.focusSecondary", new PhxColorResource()
                .WithKey("color.focusSecondary")
                .WithValue(ZenvimexThemeConstants.Color.Gray) as IPhxColorResource);
        }

        /// <summary>
        /// The general scale rises 9, 14, 15, 16, 18, 20, 25, 32 from extra_extra_small_text to
        /// extra_extra_large_text. The catalog sizes (14, 13, 11) and pintext (65) are separate
        /// keys. catalog_title equals extra_small_text at 14 but does not follow it if that key
        /// changes.
        /// </summary>
        public void FillResourceContainerDimens(IPhxResourceContainer container)
        {
            // 9 is the smallest size and is read only by style.badge.
            container.AddDimen("font.size.extra_extra_small_text", new PhxDimenResource()
                .WithKey("font.size.extra_extra_small_text")
                .WithValue(9) as IPhxDimenResource);
            container.AddDimen("font.size.extra_small_text", new PhxDimenResource()
                .WithKey("font.size.extra_small_text")
                .WithValue(14) as IPhxDimenResource);
            container.AddDimen("font.size.small_text", new PhxDimenResource()
                .WithKey("font.size.small_text")
                .WithValue(15) as IPhxDimenResource);
            container.AddDimen("font.size.medium_text", new PhxDimenResource()
                .WithKey("font.size.medium_text")
                .WithValue(16) as IPhxDimenResource);
            container.AddDimen("font.size.standard_text", new PhxDimenResource()
                .WithKey("font.size.standard_text")
                .WithValue(18) as IPhxDimenResource);
            container.AddDimen("font.size.large_text", new PhxDimenResource()
                .WithKey("font.size.large_text")
                .WithValue(20) as IPhxDimenResource);
            container.AddDimen("font.size.extra_large_text", new PhxDimenResource()
                .WithKey("font.size.extra_large_text")
                .WithValue(25) as IPhxDimenResource);
            // 32 is read by style.searchMessage and style.dialogTitleText.
            container.AddDimen("font.size.extra_extra_large_text", new PhxDimenResource()
                .WithKey("font.size.extra_extra_large_text")
                .WithValue(32) as IPhxDimenResource);
            container.AddDimen("font.size.catalog_title", new PhxDimenResource()
                .WithKey("font.size.catalog_title")
                .WithValue(14) as IPhxDimenResource);
            container.AddDimen("font.size.catalog_line_primary", new PhxDimenResource()
                .WithKey("font.size.catalog_line_primary")
                .WithValue(13) as IPhxDimenResource);
            container.AddDimen("font.size.catalog_line_secondary", new PhxDimenResource()
                .WithKey("font.size.catalog_line_secondary")
                .WithValue(11) as IPhxDimenResource);
			// 65, the largest size registered, is read only by style.pinText.
			container.AddDimen("font.size.pintext", new PhxDimenResource()
				.WithKey("font.size.pintext")
                .WithValue(65) as IPhxDimenResource);
        }

        /// <summary>
        /// Each style reads its colors and sizes from the container as it is constructed, holding
        /// whatever resource the key returns at that moment. Text styles set Font, FontSize and a
        /// TextColor or TextSelector. View and list item styles set a background color or a
        /// BackgroundSelector. Button styles set both a background selector and a TitleColor
        /// selector. Progress styles set a track color and a progress color selector.
        /// </summary>
        public void FillResourceContainerStyles(IPhxResourceContainer container)
        {
            container.AddStyle("style.background", new PhxViewStyle()
            {
                BackgroundColor = container.GetColor("color.backgroundPrimary")
            });
            // The bar background comes from dimmerPrimary, which holds
            // PhxThemeConstants.Named.Dimmer and not a Zenvimex palette color.
            container.AddStyle("style.mainBar", new PhxBarStyle()
            {
                BackgroundColor = container.GetColor("color.dimmerPrimary"),
                ForegroundColor = container.GetColor("color.foregroundPrimary"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.mainTitle", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textPrimary"),
                FontSize = container.GetDimen("font.size.extra_large_text"),
                Font = "ZenvimexText-Regular"
            });
            // Traced values: Focused and Pressed give Orange, Selected gives Gray, and None gives
            // transparent. With no focus, pressing or selection the menu item therefore has no
            // visible fill.
            container.AddStyle("style.mainMenu.focus", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.focusSecondary"))
                    .Add(PhxViewState.Pressed, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimaryDisabled")),
                CornerRadius = 0.0f,
            });
            // Bold at 25. Selected and Pressed give White text and None gives Steel (text3). No
            // Focused entry is added to this TextSelector.
            container.AddStyle("style.mainMenuItem.line1", new PhxTextStyle()
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.extra_large_text"),
                TextSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.Selected, container.GetColor("color.textPrimary"))
                    .Add(PhxViewState.Pressed, container.GetColor("color.textPrimary"))
                    .Add(PhxViewState.None, container.GetColor("color.text3"))
            });
            container.AddStyle("style.divider", new PhxViewStyle()
            {
                BackgroundColor = container.GetColor("color.dividerPrimary")
            });
            // The image is referenced only by file name; this style sets nothing else.
            container.AddStyle("style.mainHeaderLogo", new PhxImageStyle()
            {
                Image = "zenvimex_now_wordmark_logo_primary.png"
            });
            container.AddStyle("style.catalogTitle", new PhxTextStyle() 
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.catalog_title")
            });
            // Catalog items sit on backgroundSecondary (Ebony), one step lighter in role than the
            // Black primary background.
            container.AddStyle("style.catalogItem", new PhxListItemStyle()
            {
                BackgroundColor = container.GetColor("color.backgroundSecondary")
            });
            container.AddStyle("style.catalogItem.line1", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.catalog_line_primary")
            });
            container.AddStyle("style.catalogItem.line2", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.catalog_line_secondary")
            });
            container.AddStyle("style.catalogItem.line2", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.catalog_line_secondary")
            });
            // style.focus is Orange in every state. style.focusSelector below is Orange only when
            // Focused and transparent otherwise.
            container.AddStyle("style.focus", new PhxViewStyle()
            {
                BackgroundColor = container.GetColor("color.focusPrimary")
            });
            container.AddStyle("style.focusSelector", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimaryDisabled")),
                CornerRadius = 0.0f,
            });
            // Bold White at the 9 size, the smallest text in the theme.
            container.AddStyle("style.badge", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.extra_extra_small_text"),
            });
            // Five states: FocusedAndSelected and Focused give Orange, Selected gives Steel,
            // FocusedAndSiblingHasFocus gives transparent, and None gives Smoke.
            // style.primaryButton, style.primaryButtonSmall and style.pinPadButton repeat this
            // same mapping separately, so an edit here does not carry over to them.
            container.AddStyle("style.catalogItem.selector", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.FocusedAndSelected, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.actionPrimarySelected"))
                    .Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.actionPrimaryDisabled"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimary")),
            });
            // The track is an inline Iron resource, not the color.text4 key. The fill is Steel in
            // None and Orange when Selected.
            container.AddStyle("style.progress", new PhxProgressStyle()
            {
                BackgroundColor = new PhxColorResource(ZenvimexThemeConstants.Color.Iron),
                ProgressColor = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimarySelected"))
                    .Add(PhxViewState.Selected, container.GetColor("color.focusPrimary"))
            });
            // The track is Dark (background3). The fill has only a None entry, Orange.
            container.AddStyle("style.altprogress", new PhxProgressStyle()
            {
                BackgroundColor = container.GetColor("color.background3"),
                ProgressColor = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.None, container.GetColor("color.focusPrimary")),
            });
            // Regular at 20 in Iron (text4), dimmer than the White used for style.searchMessage
            // below.
            container.AddStyle("style.searchInputText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.text4")
            });
            container.AddStyle("style.searchMessage", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.extra_extra_large_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            // Uses a literal size of 26 that is not in the dimen table, so editing the font.size
            // keys does not resize it.
            container.AddStyle("style.synopsisTitle", new PhxTextStyle() 
            {
                Font = "ZenvimexText-Bold",
                FontSize = new PhxDimenResource(26),
                TextColor = container.GetColor("color.textPrimary")
            });
            // The subtitle, text and description below are White. The subtitle is bold 20, the
            // text regular 20 and the description regular 18.
            container.AddStyle("style.synopsisSubtitle", new PhxTextStyle()
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.synopsisText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.synopsisDescription", new PhxTextStyle() 
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.standard_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // Literal size 17 sits between medium_text (16) and standard_text (18) and has no
            // dimen key.
            container.AddStyle("style.playerSynopsis", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = new PhxDimenResource(17),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // Both synopsis small styles are regular 15. SmallText is White and OtherText is Steel
            // (text3).
            container.AddStyle("style.synopsisSmallText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.small_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.synopsisOtherText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.small_text"),
                TextColor = container.GetColor("color.text3"),
            });
            container.AddStyle("style.synopsisDivider", new PhxViewStyle() 
            {
                BackgroundColor = container.GetColor("color.dividerSecondary")
            });
            // The background mapping matches style.catalogItem.selector. TitleColor maps None,
            // Pressed, Selected and FocusedAndSiblingHasFocus all to textPrimary. No Focused or
            // FocusedAndSelected title entry is added.
            container.AddStyle("style.primaryButton", new PhxButtonStyle() 
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.medium_text"),
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.FocusedAndSelected, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.actionPrimarySelected"))
                    .Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.actionPrimaryDisabled"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimary")),
                TitleColor = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.None, container.GetColor("color.textPrimary"))
                    .Add(PhxViewState.Pressed, container.GetColor("color.textPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.textPrimary"))
                    .Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.textPrimary")),
                CornerRadius = 0.0f
            });
            // Regular 18 in Silver (textSecondary), the same size as style.synopsisDescription but
            // in the secondary text color.
            container.AddStyle("style.synopsisEntitlement", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.standard_text"),
                TextColor = container.GetColor("color.textSecondary"),
            });
            // Generic text styles by size: extraLarge 25, large 20, medium 16, small 15. The .bold
            // variants switch only the font family, and all of them are White.
            container.AddStyle("style.extraLargeText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.extra_large_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.largeText.bold", new PhxTextStyle()
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.largeText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.large_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.mediumText.bold", new PhxTextStyle()
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.mediumText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            container.AddStyle("style.smallText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.small_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // Same font, size and color as style.mediumText, but registered as its own key so each
            // can change alone.
            container.AddStyle("style.settingsMessageText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.medium_text"),
                TextColor = container.GetColor("color.textPrimary"),
            });
            // Same font, size 16 and background mapping as style.primaryButton. Only the title
            // mapping differs: FocusedAndSiblingHasFocus gives Steel (text3) and None gives White.
            container.AddStyle("style.primaryButtonSmall", new PhxButtonStyle()
            {
                Font = "ZenvimexText-Bold",
                FontSize = container.GetDimen("font.size.medium_text"),
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.FocusedAndSelected, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.actionPrimarySelected"))
                    .Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.actionPrimaryDisabled"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimary")),
                TitleColor = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.text3"))
                    .Add(PhxViewState.None, container.GetColor("color.textPrimary")),
                CornerRadius = 0.0f
            });
            // Shares dividerSecondary (Smoke) with style.synopsisDivider.
            container.AddStyle("style.settingsDivider", new PhxViewStyle()
            {
                BackgroundColor = container.GetColor("color.dividerSecondary")
            });
            // Timestamp and title both use bold White at a literal 19, outside the dimen table;
            // the subtitle uses regular Silver at 14.
            container.AddStyle("style.liveSynopsisTimestamp", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = "ZenvimexText-Bold",
                FontSize = new PhxDimenResource(19),
            });
            container.AddStyle("style.liveSynopsisTitle", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textPrimary"),
                Font = "ZenvimexText-Bold",
                FontSize = new PhxDimenResource(19)
            });
            container.AddStyle("style.liveSynopsisSubtitle", new PhxTextStyle()
            {
                TextColor = container.GetColor("color.textSecondary"),
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.extra_small_text")
            });
            // Focused and Selected both give Orange and None gives Smoke. No FocusedAndSelected or
            // FocusedAndSiblingHasFocus entry is added, unlike the button selectors.
            container.AddStyle("style.liveProgram", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>().Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.Selected, container.GetColor("color.focusPrimary"))
                    .Add(PhxViewState.None, container.GetColor("color.actionPrimary")),
                CornerRadius = 0
            });
            // Focused uses the backgroundSecondary key (Ebony). Selected builds DarkSmoke inline;
            // that constant has no palette key in this theme.
            container.AddStyle("style.liveChannel", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.Focused, container.GetColor("color.backgroundSecondary"))
                    .Add(PhxViewState.Selected, new PhxColorResource(ZenvimexThemeConstants.Color.DarkSmoke))
                    .Add(PhxViewState.None, new PhxColorResource(PhxThemeConstants.Named.Dimmer)),
                CornerRadius = 0
            });
            // Both states map to a new transparent resource, so this selector paints no fill
            // whether focused or not.
            container.AddStyle("style.liveChannel.focusSelector", new PhxViewStyle()
            {
                BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
                    .Add(PhxViewState.Focused, new PhxColorResource(Color.Transparent))
                    .Add(PhxViewState.None, new PhxColorResource(Color.Transparent)),
                CornerRadius = 0
            });
            // The track is transparent, so only the progress part shows. The fill is WhiteAlpha
            // built inline with a single None entry.
            container.AddStyle("style.liveProgress", new PhxProgressStyle()
            {
                BackgroundColor = new PhxColorResource(Color.Transparent),
                ProgressColor = new PhxStyleViewState<IPhxColorResource>().Add(PhxViewState.None, new PhxColorResource(ZenvimexThemeConstants.Color.WhiteAlpha)),
                CornerRadius = 0
            });
            // Sets only a zero corner radius, with no colors.
            container.AddStyle("style.catalogTile", new PhxViewStyle()
            {
                CornerRadius = 0
            });
            // A list item style with the backgroundSecondary fill and square corners.
            container.AddStyle("style.catalogTileImage", new PhxListItemStyle()
            {
                BackgroundColor = container.GetColor("color.backgroundSecondary"),
                CornerRadius = 0
            });
            // Dialog text steps down from a White title at 32, to a White message at 18, to error
            // text at 15 in Iron (text4).
            container.AddStyle("style.dialogTitleText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.extra_extra_large_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.dialogMessageText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.standard_text"),
                TextColor = container.GetColor("color.textPrimary")
            });
            container.AddStyle("style.dialogErrorText", new PhxTextStyle()
            {
                Font = "ZenvimexText-Regular",
                FontSize = container.GetDimen("font.size.small_text"),
                TextColor = container.GetColor("color.text4")
            });
            // Uses a literal size of 24 that is not in the dimen table. The background and title
            // mappings match style.primaryButton entry for entry but are built separately.
            container.AddStyle("style.pinPadButton", new PhxButtonStyle() 
            {
                Font = "ZenvimexText-Bold",
                FontSize = new PhxDimenResource(24),
				BackgroundSelector = new PhxStyleViewState<IPhxColorResource>()
					.Add(PhxViewState.FocusedAndSelected, container.GetColor("color.focusPrimary"))
					.Add(PhxViewState.Selected, container.GetColor("color.actionPrimarySelected"))
					.Add(PhxViewState.Focused, container.GetColor("color.focusPrimary"))
					.Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.actionPrimaryDisabled"))
					.Add(PhxViewState.None, container.GetColor("color.actionPrimary")),
				TitleColor = new PhxStyleViewState<IPhxColorResource>()
					.Add(PhxViewState.None, container.GetColor("color.textPrimary"))
					.Add(PhxViewState.Pressed, container.GetColor("color.textPrimary"))
					.Add(PhxViewState.Selected, container.GetColor("color.textPrimary"))
					.Add(PhxViewState.FocusedAndSiblingHasFocus, container.GetColor("color.textPrimary")),
                CornerRadius = 0.0f
            });
			// Regular White at the 65 pintext size.
			container.AddStyle("style.pinText", new PhxTextStyle()
			{
				TextColor = container.GetColor("color.textPrimary"),
				Font = "ZenvimexText-Regular",
				FontSize = container.GetDimen("font.size.pintext")
			});
        }
    }
}
