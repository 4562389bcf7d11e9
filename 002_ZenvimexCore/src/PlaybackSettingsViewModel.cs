/*
 * Backs the playback settings screen: video quality, sound quality and a closed captions toggle.
 * The constructor registers copy ids on a background task. The ApplyAsync callback then fills the
 * message properties by id and builds both option lists from that copy and the current settings.
 * The two selection commands write the chosen value and move the Selected flags to the chosen
 * option. The captions toggle flips the stored preference, persists it and refreshes copy.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
    public class PlaybackSettingsViewModel : PhxViewModel
    {
        /// <summary>
        /// Starts as null and is replaced as a whole list by LoadVideoQualityOptions inside the
        /// copy callback. The selection command iterates it, so a selection assumes the list has
        /// already been loaded.
        /// </summary>
        public List<Selection<VideoQuality>> VideoQualityOptions
        {
            get { return _videoQualityOptions; }
            set { SetProperty (ref _videoQualityOptions, value); }
        }

        public IFormattedText VideoMessage
        {
            get { return _videoMessage; }
            set { SetProperty (ref _videoMessage, value); }
        }

        /// <summary>
        /// Created on first read and cached in the field, so every binding gets the same command
        /// instance.
        /// </summary>
        public MvvmCross.Core.ViewModels.MvxCommand<Selection<VideoQuality>> SelectVideoQualityCommand
        {
            get
            {
                if (_selectVideoQualityCommand == null)
                    _selectVideoQualityCommand = new MvvmCross.Core.ViewModels.MvxCommand<Selection<VideoQuality>>(
                        SelectVideoQualityCommandExecute);
                return _selectVideoQualityCommand;
            }
        }

        /// <summary>
        /// Null until LoadSoundQualityOptions runs in the copy callback, and the sound selection
        /// command iterates it when the value changes.
        /// </summary>
        public List<Selection<MELVOTRASoundQuality>> SoundQualityOptions
        {
            get { return _soundQualityOptions; }
            set { SetProperty (ref _soundQualityOptions, value); }
        }

        public IFormattedText SoundMessage
        {
            get { return _soundMessage; }
            set { SetProperty (ref _soundMessage, value); }
        }

        public MvvmCross.Core.ViewModels.MvxCommand<Selection<MELVOTRASoundQuality>> SelectSoundQualityCommand
        {
            get
            {
                if (_selectSoundQualityCommand == null)
                    _selectSoundQualityCommand = new MvvmCross.Core.ViewModels.MvxCommand<Selection<MELVOTRASoundQuality>>(
                        SelectSoundQualityCommandExecute);
                return _selectSoundQualityCommand;
            }
        }

        public IFormattedText ClosedCaptionsMessage
        {
            get { return _closedCaptionsMessage; }
            set { SetProperty (ref _closedCaptionsMessage, value); }
        }

        /// <summary>
        /// Set from the copy item with "ON" or "OFF" as its parameter, read from the captions
        /// preference at the time the apply callback runs.
        /// </summary>
        public IFormattedText ClosedCaptionsCommandTitle
        {
            get { return _closedCaptionsCommandTitle; }
            set { SetProperty (ref _closedCaptionsCommandTitle, value); }
        }

        public PhxThrottleCommand ToggleClosedCaptionsCommand
        {
            get
            {
                if (_toggleClosedCaptionsCommand == null)
                    _toggleClosedCaptionsCommand = new PhxThrottleCommand (ToggleClosedCaptionsCommandExecute);
                return _toggleClosedCaptionsCommand;
            }
        }

        /// <summary>
        /// Returns before any copy is loaded, so all text properties and both option lists stay
        /// null until the background apply callback assigns them.
        /// </summary>
        public PlaybackSettingsViewModel (IAppCopySetter copySetter, IApplicationSettings appSettings)
        {
            _copySetter = copySetter;
            // A direct cast, so construction throws InvalidCastException if the registered
            // settings are not the Zenvimex implementation.
            _applicationSettings = (IZenvimexApplicationSettings)appSettings;

            // Every id that the callback matches or that the load methods pass to GetCopy is
            // registered here, before ApplyAsync. Dropping a registration here leaves the matching
            // text unset.
            PhxTask.RunOnBackground (() =>
            {
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TEXT);
                // These ids are built from enum member names, e.g. VideoQuality.Low.ToString()
                // gives "Low", so renaming a member changes which copy id is registered and later
                // looked up.
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST (VideoQuality.Low.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST (VideoQuality.High.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION (VideoQuality.Low.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION (VideoQuality.High.ToString ()));

                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TEXT);
                // Same convention for sound: the ids are built from the MELVOTRASoundQuality member
                // names.
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TYPE (MELVOTRASoundQuality.Default.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TYPE (MELVOTRASoundQuality.HighResolution.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_DESCRIPTION (MELVOTRASoundQuality.Default.ToString ()));
                _copySetter.RegisterCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_DESCRIPTION (MELVOTRASoundQuality.HighResolution.ToString ()));

                _copySetter.RegisterCopy (ZenvimexAppCopy.CLOSED_CAPTIONS_SETTINGS_MESSAGE);
                _copySetter.RegisterCopy (ZenvimexAppCopy.CLOSED_CAPTIONS_SETTINGS_COMMAND_TITLE);

                // Only four ids are matched here. The cost, type and description items fall
                // through and are read later through GetCopy instead.
                _copySetter.ApplyAsync (formattedItems =>
                {
                    foreach (var formattedItem in formattedItems)
                    {
                        if (formattedItem.Id == ZenvimexAppCopy.CLOSED_CAPTIONS_SETTINGS_MESSAGE)
                            ClosedCaptionsMessage = formattedItem;
                        else if (formattedItem.Id == ZenvimexAppCopy.CLOSED_CAPTIONS_SETTINGS_COMMAND_TITLE)
                            ClosedCaptionsCommandTitle = formattedItem.WithCopyParams (
                                PreferenceToString (_applicationSettings.ClosedCaptionsPreference));
                        else if (formattedItem.Id == ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TEXT)
                            SoundMessage = formattedItem;
                        else if (formattedItem.Id == ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_TEXT)
                            VideoMessage = formattedItem;

                    }

                    // The option lists are built after the loop, inside the callback, so their
                    // GetCopy lookups run only once the copy has been applied.
                    LoadVideoQualityOptions ();
                    LoadSoundQualityOptions ();
                });
            });
        }

        /// <summary>
        /// Maps true to "ON" and false to "OFF". These fixed strings are passed as copy parameters
        /// rather than looked up as copy.
        /// </summary>
        private string PreferenceToString(bool preference)
        {
            if (preference)
                return "ON";
            else
                return "OFF";
        }

        /// <summary>
        /// Runs on a background task: the preference is inverted in memory, awaited to persistence,
        /// and only then is copy refreshed.
        /// </summary>
        private void ToggleClosedCaptionsCommandExecute()
        {
            PhxTask.RunOnBackground(async () =>
            {
                _applicationSettings.ClosedCaptionsPreference = !_applicationSettings.ClosedCaptionsPreference;
                await _applicationSettings.PersistAsync ();
                await _copySetter.RefreshCopyAsync ();
            });
        }

        /// <summary>
        /// Unlike the sound command, this always persists, even when the chosen quality is already
        /// set. Being async void, a failure in PersistAsync is not returned to the command caller.
        /// </summary>
        private async void SelectVideoQualityCommandExecute(Selection<VideoQuality> selection)
        {
            _applicationSettings.SetVideoQuality (selection.Identifier);

            // Marks only the option object passed in, e.g. choosing High sets High to true and Low
            // to false.
            foreach (var option in _videoQualityOptions)
            {
                option.Selected = option == selection;
            }

            await _applicationSettings.PersistAsync ();
        }

        private async void SelectSoundQualityCommandExecute(Selection<MELVOTRASoundQuality> selection)
        {
            // Picking the option that is already set does nothing: no flag change and no persist.
            var currentSetting = _applicationSettings.SoundQualityPreference;

            if (currentSetting != selection.Identifier)
            {
                _applicationSettings.SoundQualityPreference = selection.Identifier;

                foreach (var option in _soundQualityOptions)
                {
                    option.Selected = option == selection;
                }

                await _applicationSettings.PersistAsync ();
            }
        }

        /// <summary>
        /// The check mark follows the WiFi quality only. If that value is neither Low nor High,
        /// neither option is marked.
        /// </summary>
        private void LoadVideoQualityOptions()
        {
            var currentSetting = _applicationSettings.VideoQualityForConnectionType (ConnectionType.WiFi);

            VideoQualityOptions = new List<Selection<VideoQuality>>
            {
                new Selection<VideoQuality>
                {
                    Title = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST (VideoQuality.Low.ToString ())),
                    Prompt = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION (VideoQuality.Low.ToString ())),
                    Identifier = VideoQuality.Low,
                    Selected = currentSetting == VideoQuality.Low,

                },

                new Selection<VideoQuality>
                {
                    Title = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_COST (VideoQuality.High.ToString ())),
                    Prompt = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_VIDEO_QUALITY_DESCRIPTION (VideoQuality.High.ToString ())),
                    Identifier = VideoQuality.High,
                    Selected = currentSetting == VideoQuality.High,
                }
            };
        }

        /// <summary>
        /// Two fixed options, each marked when it equals the stored sound preference.
        /// </summary>
        private void LoadSoundQualityOptions()
        {
            var currentSetting = _applicationSettings.SoundQualityPreference;

            SoundQualityOptions = new List<Selection<MELVOTRASoundQuality>>
            {
                new Selection<MELVOTRASoundQuality>
                {
                    Title = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TYPE (MELVOTRASoundQuality.Default.ToString ())),
                    Prompt = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_DESCRIPTION (MELVOTRASoundQuality.Default.ToString ())),
                    Identifier = MELVOTRASoundQuality.Default,
                    Selected = currentSetting == MELVOTRASoundQuality.Default,

                },

                new Selection<MELVOTRASoundQuality>
                {
                    Title = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_TYPE (MELVOTRASoundQuality.HighResolution.ToString ())),
                    Prompt = _copySetter.GetCopy (ZenvimexAppCopy.SETTINGS_SOUND_QUALITY_DESCRIPTION (MELVOTRASoundQuality.HighResolution.ToString ())),
                    Identifier = MELVOTRASoundQuality.HighResolution,
                    Selected = currentSetting == MELVOTRASoundQuality.HighResolution,
                }
            };
        }

        /// <summary>
        /// Backing fields for the bindable properties above. The setters go through SetProperty, so
        /// replacing a list notifies bindings.
        /// </summary>
        List<Selection<VideoQuality>> _videoQualityOptions;
        IFormattedText _videoMessage;
        MvvmCross.Core.ViewModels.MvxCommand<Selection<VideoQuality>> _selectVideoQualityCommand;

        List<Selection<MELVOTRASoundQuality>> _soundQualityOptions;
        IFormattedText _soundMessage;
        MvvmCross.Core.ViewModels.MvxCommand<Selection<MELVOTRASoundQuality>> _selectSoundQualityCommand;

        IFormattedText _closedCaptionsMessage;
        IFormattedText _closedCaptionsCommandTitle;
        PhxThrottleCommand _toggleClosedCaptionsCommand;

        readonly IAppCopySetter _copySetter;
        readonly IZenvimexApplicationSettings _applicationSettings;
    }
}
