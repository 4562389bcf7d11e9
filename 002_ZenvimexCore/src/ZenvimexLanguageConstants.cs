namespace Zenvimex.Core
{
    /// <summary>
    /// Fixed English texts that styles carry as default text, for places that are not driven by
    /// the app copy.
    /// </summary>
    public partial class ZenvimexLanguageConstants
    {
        public static class Common
        {
            public const string Button_Cancel = "Cancel";
            public const string Button_Close = "Close";
            public const string Button_MoreInfo = "More Info";
        }

        public static class Player
        {
            /// <summary>
            /// Shown on the player slider until a position is known.
            /// </summary>
            public const string SliderTimeDefault = "--:--";

            /// <summary>
            /// The button that opens an advertiser's page during an ad.
            /// </summary>
            public const string ClickthroughText = "Learn More";
        }
    }
}
