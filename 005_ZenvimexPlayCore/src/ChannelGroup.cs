/*
 * Holds a list of channels and keeps three neighbour properties in step with a selected index.
 * Setting SelectedChannelIndex puts the channel at that index into SlotChannel, and the channels
 * on either side into LeftChannel and RightChannel, or null at the ends.
 */
using System.Collections.Generic;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public class ChannelGroup : BaseData
    {
        public List<Channel> Channels { get; set; }
        public string SlotNumber { get; set; }
        public Channel DefaultChannel { get; set; }

        private int _selectedChannelIndex;
        public int SelectedChannelIndex
        {
            get { return _selectedChannelIndex; }
            set
            {
                SetProperty(ref _selectedChannelIndex, value, "SelectedChannelIndex");
                UpdateChannelPositions();
            }
        }

        private Channel _slotChannel;
        public Channel SlotChannel
        {
            get { return _slotChannel; }
            set { SetProperty(ref _slotChannel, value, "SlotChannel"); }
        }

        private Channel _leftChannel;
        public Channel LeftChannel
        {
            get { return _leftChannel; }
            set { SetProperty(ref _leftChannel, value, "LeftChannel"); }
        }

        private Channel _rightChannel;

        public Channel RightChannel
        {
            get { return _rightChannel; }
            set { SetProperty(ref _rightChannel, value, "RightChannel"); }
        }

        /// <summary>
        /// Channels must be set and the index must lie within 0..Count-1, or the indexer throws.
        /// This runs on every set, even when the value is unchanged. With three channels, index 0
        /// gives Left null, Slot [0], Right [1]; index 2 gives Left [1], Slot [2], Right null.
        /// </summary>
        private void UpdateChannelPositions()
        {
            SlotChannel = Channels[_selectedChannelIndex];
            if(_selectedChannelIndex > 0)
            {
                LeftChannel = Channels[_selectedChannelIndex - 1];
            }
            else
            {
                LeftChannel = null;
            }

            if(_selectedChannelIndex < Channels.Count - 1)
            {
                RightChannel = Channels[_selectedChannelIndex + 1];
            }
            else
            {
                RightChannel = null;
            }
        }
    }
}
