/*
 * Backs a settings screen where the user picks Low or High video quality for cellular connections.
 * The constructor registers every copy key it needs with the copy setter. ApplyAsync then passes
 * the formatted items to a callback, which fills the sub-heading, message and navigation title.
 * Only after that does the callback build the option list, so GetCopy reads keys that are already
 * registered. Choosing an option writes the quality to the application settings, updates the
 * Selected flags on the shared option list and persists the settings.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class DataUsageViewModel : PhxViewModel
    {
        private List<Selection<VideoQuality>> _qualityOptions;
        private IFormattedText _subHeading;
        private IFormattedText _message;
        private MvxCommand<Selection<VideoQuality>> _selectQualityCommand;

        private readonly IApplicationSettings _applicationSettings;
        private readonly IAppCopySetter _copySetter;
        private readonly IMvxMessenger _messageHub;

        #region bindings

        public List<Selection<VideoQuality>> QualityOptions
        {
            get { return _qualityOptions; }
            set { SetProperty(ref _qualityOptions, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification; the constructor sets it to 2, the same
        /// number of options LoadQualityOptions builds.
        /// </summary>
        public int EstimatedNumberOptions { get; set; }

        public IFormattedText SubHeading
        {
            get { return _subHeading; }
            set { SetProperty(ref _subHeading, value); }
        }

        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public MvxCommand<Selection<VideoQuality>> SelectQualityCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance.
                if (_selectQualityCommand == null)
                {
                    _selectQualityCommand = new MvxCommand<Selection<VideoQuality>>(SelectQualityCommandExecute);
                }

                return _selectQualityCommand;
            }
        }

        #endregion

        public DataUsageViewModel(IApplicationSettings applicationSettings, IAppCopySetter copySetter, IMvxMessenger messageHub)
        {
            EstimatedNumberOptions = 2;
            _applicationSettings = applicationSettings;
            _copySetter = copySetter;
            _messageHub = messageHub;

            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_SUBTITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TEXT);
            // Cost and description keys are built per quality from the enum name, giving Low and
            // High their own pair each; LoadQualityOptions reads these same keys back.
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST(VideoQuality.Low.ToString()));
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST(VideoQuality.High.ToString()));
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION(VideoQuality.Low.ToString()));
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION(VideoQuality.High.ToString()));
            _copySetter.ApplyAsync(formattedItems =>
            {
                foreach (var i in formattedItems)
                {
                    // Items with other ids, such as the cost and description entries, are skipped
                    // here and read later through GetCopy.
                    if (i.Id == ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_SUBTITLE)
                    {
                        SubHeading = i;
                    }
                    else if (i.Id == ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TEXT)
                    {
                        Message = i;
                    }
                    else if (i.Id == ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TITLE)
                    {
                        NavigationTitle = i.StringValue;
                    }
                }

                // Runs inside the callback, after the copy has been applied, so the option titles
                // and prompts below come from copy that has already been delivered.
                LoadQualityOptions();
            });
        }

        #region command registrations
        private void LoadQualityOptions()
        {
            // Only the cellular setting is read; if it matches neither Low nor High, no option
            // starts selected.
            var selectedQuality = _applicationSettings.VideoQualityForConnectionType(ConnectionType.Cellular);

            // The backing field is written directly rather than through the QualityOptions setter,
            // so the RaisePropertyChanged at the end is what tells bindings the list changed.
            _qualityOptions = new List<Selection<VideoQuality>>();
            _qualityOptions.Add(new Selection<VideoQuality>()
            {
                Title = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST(VideoQuality.Low.ToString())),
                Prompt = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION(VideoQuality.Low.ToString())),
                Identifier = VideoQuality.Low,
                Selected = selectedQuality == VideoQuality.Low,
            });
            _qualityOptions.Add(new Selection<VideoQuality>()
            {
                Title = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST(VideoQuality.High.ToString())),
                Prompt = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION(VideoQuality.High.ToString())),
                Identifier = VideoQuality.High,
                Selected = selectedQuality == VideoQuality.High,
            });

            RaisePropertyChanged(() => QualityOptions);
        }

        private async void SelectQualityCommandExecute(Selection<VideoQuality> selection)
        {
            _applicationSettings.SetVideoQuality(selection.Identifier);

            // The selection is matched by reference against the list built in LoadQualityOptions;
            // picking the High entry, for example, sets High's Selected to true and Low's to
            // false.
            foreach (var item in _qualityOptions)
            {
                item.Selected = item == selection;
            }

            // The setting has already changed in memory by this point; persisting is the last,
            // awaited step.
            await _applicationSettings.PersistAsync();
        }

        #endregion
    }
}
