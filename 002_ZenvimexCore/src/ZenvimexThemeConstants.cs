namespace Zenvimex.Core
{
    /// <summary>
    /// The Zenvimex palette and font names that the theme helpers build styles from. Steel, Ebony
    /// and the red are the same values as ZenvimexConstants' tile placeholder colours.
    /// </summary>
    public partial class ZenvimexThemeConstants
    {
        /// <summary>
        /// Greys from darkest to lightest (Black, Dark, Ebony, Charcoal, DarkSmoke, Smoke, Iron,
        /// Gray, Steel, Silver, Concrete, White), then the accents.
        /// </summary>
        public static class Color
        {
            public static readonly Phoenix.Core.Color Black = Phoenix.Core.Color.FromArgb(0, 0, 0);
            public static readonly Phoenix.Core.Color Dark = Phoenix.Core.Color.FromArgb(17, 17, 17);
            public static readonly Phoenix.Core.Color Ebony = Phoenix.Core.Color.FromArgb(34, 34, 34);
            public static readonly Phoenix.Core.Color Charcoal = Phoenix.Core.Color.FromArgb(51, 51, 51);
            public static readonly Phoenix.Core.Color DarkSmoke = Phoenix.Core.Color.FromArgb(58, 58, 58);
            public static readonly Phoenix.Core.Color Smoke = Phoenix.Core.Color.FromArgb(68, 68, 68);
            public static readonly Phoenix.Core.Color Iron = Phoenix.Core.Color.FromArgb(102, 102, 102);
            public static readonly Phoenix.Core.Color Gray = Phoenix.Core.Color.FromArgb(128, 128, 128);
            public static readonly Phoenix.Core.Color Steel = Phoenix.Core.Color.FromArgb(153, 153, 153);
            public static readonly Phoenix.Core.Color Silver = Phoenix.Core.Color.FromArgb(204, 204, 204);
            public static readonly Phoenix.Core.Color Concrete = Phoenix.Core.Color.FromArgb(242, 242, 242);
            public static readonly Phoenix.Core.Color White = Phoenix.Core.Color.FromArgb(255, 255, 255);

            /// <summary>
            /// White at 50% opacity, for fills drawn over images and buttons.
            /// </summary>
            public static readonly Phoenix.Core.Color WhiteAlpha = Phoenix.Core.Color.FromArgb(128, 255, 255, 255);

            /// <summary>
            /// The focus colour.
            /// </summary>
            public static readonly Phoenix.Core.Color Orange = Phoenix.Core.Color.FromArgb(255, 128, 0);

            public static readonly Phoenix.Core.Color RebrandRed = Phoenix.Core.Color.FromArgb(255, 80, 80);
        }

        /// <summary>
        /// Font names, as the platform looks them up among the app's fonts.
        /// </summary>
        public static class Font
        {
            public const string Regular = "ZenvimexText-Regular";
            public const string Bold = "ZenvimexText-Bold";
        }
    }
}
