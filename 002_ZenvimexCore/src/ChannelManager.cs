using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// The channel list of the setup bundle, read from its "channels" element (XML) or token
    /// (JSON), with look-ups by asset, id, asset id and code. The list is replaced as a whole, so
    /// readers on other threads always see a complete list.
    /// </summary>
    public class ChannelManager : IChannelManager
    {
        private List<Channel> _channels = new List<Channel>();

        /// <summary>
        /// A copy of the current list; changing it does not change the manager.
        /// </summary>
        public List<Channel> Channels
        {
            get { return new List<Channel>(_channels); }
        }

        /// <summary>
        /// The channel an asset plays on: matched by channel code, then by channel id, then (for a
        /// channel asset) by the asset's own id. Null when nothing matches or the asset is null.
        /// </summary>
        public Channel GetChannelForAsset(AssetBase asset)
        {
            if (asset == null)
            {
                return null;
            }

            var channels = _channels;
            Channel channel = null;

            if (!string.IsNullOrEmpty(asset.ChannelCode))
            {
                channel = channels.FirstOrDefault(x => x.Code == asset.ChannelCode);
            }

            if (channel == null && !string.IsNullOrEmpty(asset.ChannelId))
            {
                channel = channels.FirstOrDefault(x => x.ChannelId == asset.ChannelId);
            }

            if (channel == null && !string.IsNullOrEmpty(asset.Id))
            {
                channel = channels.FirstOrDefault(x => x.Id == asset.Id);
            }

            return channel;
        }

        /// <summary>
        /// Entitlement items carry channel details only when they are assets.
        /// </summary>
        public Channel GetChannelForAsset(EntitlementBase item)
        {
            return GetChannelForAsset(item as AssetBase);
        }

        public Channel GetChannelWithChannelId(string channelId)
        {
            return GetChannelsWithChannelId(channelId).FirstOrDefault();
        }

        /// <summary>
        /// Every variant (for example SD and HD) that shares the channel id.
        /// </summary>
        public List<Channel> GetChannelsWithChannelId(string channelId)
        {
            if (string.IsNullOrEmpty(channelId))
            {
                return new List<Channel>();
            }

            return _channels.Where(x => x.ChannelId == channelId).ToList();
        }

        public Channel GetChannelWithChannelAssetId(string channelAssetId)
        {
            if (string.IsNullOrEmpty(channelAssetId))
            {
                return null;
            }

            return _channels.FirstOrDefault(x => x.Id == channelAssetId);
        }

        /// <summary>
        /// Every variant (for example SD and HD) that shares the channel code.
        /// </summary>
        public List<Channel> GetChannelsWithCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return new List<Channel>();
            }

            return _channels.Where(x => x.Code == code).ToList();
        }

        public Channel GetChannelWithCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            return _channels.FirstOrDefault(x => x.Code == code);
        }

        /// <summary>
        /// Takes the other manager's channels, so holders of this instance see the new list.
        /// </summary>
        public void UpdateProperties(ChannelManager other)
        {
            if (other == null)
            {
                return;
            }

            _channels = new List<Channel>(other._channels);
        }

        /// <summary>
        /// Reads an XElement or a JToken; anything else gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var xml = value as XElement;
            if (xml != null)
            {
                return Convert(xml, targetType, parameter, culture);
            }

            var json = value as JToken;
            if (json != null)
            {
                return Convert(json, targetType, parameter, culture);
            }

            return null;
        }

        /// <summary>
        /// Reads the "channel" children of a channels element into this manager and returns it.
        /// </summary>
        public ChannelManager Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            var channels = new List<Channel>();
            if (value != null)
            {
                foreach (var x in value.Elements("channel"))
                {
                    channels.Add(Channel.FromXml(x));
                }
            }

            _channels = channels;
            return this;
        }

        /// <summary>
        /// Reads an array of channel objects, or an object holding that array under "channel" or
        /// "channels", into this manager and returns it.
        /// </summary>
        public ChannelManager Convert(JToken value, Type targetType, object parameter, CultureInfo culture)
        {
            var channels = new List<Channel>();
            var array = value as JArray;
            if (array == null && value is JObject)
            {
                array = (value["channel"] ?? value["channels"]) as JArray;
            }

            if (array != null)
            {
                foreach (var j in array)
                {
                    if (j is JObject)
                    {
                        channels.Add(Channel.FromJson(j));
                    }
                }
            }

            _channels = channels;
            return this;
        }

        /// <summary>
        /// The channels of the given manager as "channel" elements, to be placed inside a channels
        /// element.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var manager = value as ChannelManager ?? this;
            return manager._channels.Select(x => x.ToXml()).ToList();
        }
    }
}
