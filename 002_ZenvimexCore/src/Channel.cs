using System;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// A live channel of the setup bundle. Id is the channel's asset id (what listings and live
    /// assets carry as their channel asset id), ChannelId the headend's channel id, Code the short
    /// channel code that listings are tagged with.
    /// </summary>
    public partial class Channel
    {
        public string Id { get; set; }
        public string ChannelId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public ImageInfo SmallImage { get; set; }
        public ImageInfo LargeImage { get; set; }
        /// <summary>
        /// Free to air: playable without an entitlement, and also receivable by the TV tuner.
        /// </summary>
        public bool IsFTA { get; set; }
        /// <summary>
        /// Watchable without an entitlement.
        /// </summary>
        public bool IsFree { get; set; }
        public bool IsKids { get; set; }
        public bool IsLive { get; set; }
        public ClassificationCategory DefaultRating { get; set; }
        /// <summary>
        /// Logical channel number of the broadcast channel, for matching tuner channels.
        /// </summary>
        public string LCN { get; set; }
        /// <summary>
        /// Channels sharing a slot number are variants (for example SD and HD) of one channel.
        /// </summary>
        public string SlotNumber { get; set; }
        /// <summary>
        /// Whether the tuner's own guide may stand in for missing listings.
        /// </summary>
        public bool TunerEPG { get; set; }
        /// <summary>
        /// Whether the channel carries closed captions.
        /// </summary>
        public bool ClosedCaption { get; set; }

        /// <summary>
        /// Reads a channel element: attributes id, channelId, code, name, smallImage, largeImage,
        /// fta, free, kids, live, defaultRating, lcn, slot, tunerEPG, closedCaption. Missing flags are false, except live
        /// which is true.
        /// </summary>
        public static Channel FromXml(XElement x)
        {
            return new Channel
            {
                Id = (string)x.Attribute("id"),
                ChannelId = (string)x.Attribute("channelId"),
                Code = (string)x.Attribute("code"),
                Name = (string)x.Attribute("name"),
                SmallImage = ToImage((string)x.Attribute("smallImage")),
                LargeImage = ToImage((string)x.Attribute("largeImage")),
                IsFTA = ParseBool((string)x.Attribute("fta"), false),
                IsFree = ParseBool((string)x.Attribute("free"), false),
                IsKids = ParseBool((string)x.Attribute("kids"), false),
                IsLive = ParseBool((string)x.Attribute("live"), true),
                DefaultRating = ((string)x.Attribute("defaultRating")).ToClassificationCategory(),
                LCN = (string)x.Attribute("lcn"),
                SlotNumber = (string)x.Attribute("slot"),
                TunerEPG = ParseBool((string)x.Attribute("tunerEPG"), false),
                ClosedCaption = ParseBool((string)x.Attribute("closedCaption"), false),
            };
        }

        /// <summary>
        /// Reads a channel object with the same names as the XML attributes.
        /// </summary>
        public static Channel FromJson(JToken j)
        {
            return new Channel
            {
                Id = (string)j["id"],
                ChannelId = (string)j["channelId"],
                Code = (string)j["code"],
                Name = (string)j["name"],
                SmallImage = ToImage((string)j["smallImage"]),
                LargeImage = ToImage((string)j["largeImage"]),
                IsFTA = ParseBool((string)j["fta"], false),
                IsFree = ParseBool((string)j["free"], false),
                IsKids = ParseBool((string)j["kids"], false),
                IsLive = ParseBool((string)j["live"], true),
                DefaultRating = ((string)j["defaultRating"]).ToClassificationCategory(),
                LCN = (string)j["lcn"],
                SlotNumber = (string)j["slot"],
                TunerEPG = ParseBool((string)j["tunerEPG"], false),
                ClosedCaption = ParseBool((string)j["closedCaption"], false),
            };
        }

        /// <summary>
        /// A channel logo from its address; "local://" addresses name an image the app ships.
        /// </summary>
        static ImageInfo ToImage(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            var sourceType = url.StartsWith("local://", StringComparison.OrdinalIgnoreCase) ? ImageSourceType.LOCAL : ImageSourceType.REMOTE;
            return new ImageInfo { ImageSource = new ZenvimexImageSource((int)sourceType), ImageUrl = url };
        }

        /// <summary>
        /// Writes the channel back as an element that FromXml reads.
        /// </summary>
        public XElement ToXml()
        {
            var x = new XElement("channel");
            SetAttribute(x, "id", Id);
            SetAttribute(x, "channelId", ChannelId);
            SetAttribute(x, "code", Code);
            SetAttribute(x, "name", Name);
            SetAttribute(x, "smallImage", SmallImage?.ImageUrl);
            SetAttribute(x, "largeImage", LargeImage?.ImageUrl);
            x.SetAttributeValue("fta", IsFTA ? "true" : "false");
            x.SetAttributeValue("free", IsFree ? "true" : "false");
            x.SetAttributeValue("kids", IsKids ? "true" : "false");
            x.SetAttributeValue("live", IsLive ? "true" : "false");
            SetAttribute(x, "defaultRating", DefaultRating.ToClassificationCategory());
            SetAttribute(x, "lcn", LCN);
            SetAttribute(x, "slot", SlotNumber);
            x.SetAttributeValue("tunerEPG", TunerEPG ? "true" : "false");
            x.SetAttributeValue("closedCaption", ClosedCaption ? "true" : "false");
            return x;
        }

        static void SetAttribute(XElement x, string name, string value)
        {
            if (value != null)
            {
                x.SetAttributeValue(name, value);
            }
        }

        /// <summary>
        /// Accepts true/false in any case and 1/0.
        /// </summary>
        static bool ParseBool(string value, bool fallback)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return fallback;
            }

            value = value.Trim();
            if (value == "1")
            {
                return true;
            }
            if (value == "0")
            {
                return false;
            }

            bool result;
            return bool.TryParse(value, out result) ? result : fallback;
        }

        public override string ToString()
        {
            return String.Format("[Channel: Id={0}, ChannelId={1}, Code={2}, Name={3}]", Id, ChannelId, Code, Name);
        }
    }
}
