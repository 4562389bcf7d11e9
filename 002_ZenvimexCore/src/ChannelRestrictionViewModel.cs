/*
 * Backs the channel restriction settings screen. The constructor loads four copy texts and starts
 * a background load of the entitled kids channels. Each channel is wrapped in a Selection whose
 * Selected flag means the channel is not restricted. A property-changed listener on each option
 * writes every toggle back to the authentication session, and the master switch enables or
 * disables all options at once. Both paths publish an InvalidatePageBundleMessage with
 * ChangeOccured set, while RestrictionsEnabled reads the session flag directly.
 */
using System.ComponentModel;
using Phoenix.Core;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Zenvimex.API.Authentication;
using System.Linq;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
	public class ChannelRestrictionViewModel : PhxViewModel
	{
		private List<Selection<Channel>> _channelOptions;
		public List<Selection<Channel>> ChannelOptions
		{
			get { return _channelOptions; }
			set
			{
				_channelOptions = value;
				RaisePropertyChanged(() => ChannelOptions);
			}
		}

		private IFormattedText _subHeading;
		public IFormattedText SubHeading
		{
			get { return _subHeading; }
			set
			{
				_subHeading = value;
				RaisePropertyChanged(() => SubHeading);
			}
		}

		private IFormattedText _message;
		public IFormattedText Message
		{
			get { return _message; }
			set
			{
				_message = value;
				RaisePropertyChanged(() => Message);
			}
		}

		private IFormattedText _applyTitle;
		public IFormattedText ApplyTitle
		{
			get { return _applyTitle; }
			set
			{
				_applyTitle = value;
				RaisePropertyChanged(() => ApplyTitle);
			}
		}

		private bool _restrictionsEnabled;
		/// <summary>
		/// The getter reads the session, not _restrictionsEnabled, and the setter raises the change
		/// even when no toggle happens.
		/// </summary>
		public bool RestrictionsEnabled
		{
			get { return _authSession.ChannelRestrictionsEnabled; }
			set
			{
				_restrictionsEnabled = value;
				// The session flag is flipped only when the value given differs from the stored state.
				if (value != _authSession.ChannelRestrictionsEnabled)
					ToggleChannelRestrictionsCommandExecute();
				RaisePropertyChanged(() => RestrictionsEnabled);
			}
		}

		private MvxCommand _toggleChannelRestrictionsCommand;
		public MvxCommand ToggleChannelRestrictionsCommand
		{
			get
			{
				_toggleChannelRestrictionsCommand = _toggleChannelRestrictionsCommand ?? new MvxCommand(ToggleChannelRestrictionsCommandExecute);
				return _toggleChannelRestrictionsCommand;
			}
		}

		/// <summary>
		/// Created on first use; it holds one listener per channel option so they can be cleared on
		/// re-setup and on Finalize.
		/// </summary>
		List<MvxPropertyChangedListener> _settingsListeners;
		List<MvxPropertyChangedListener> SettingsListeners
		{
			get
			{
				if (_settingsListeners == null)
					_settingsListeners = new List<MvxPropertyChangedListener>();

				return _settingsListeners;
			}
		}

		#region Injections
		private readonly IAppCopySetter _copySetter;
		private readonly IZenvimexAuthenticationSession _authSession;
		private readonly IZenvimexAPIService _apiService;
		private readonly IMvxMessenger  _messageHub;
		#endregion

		public ChannelRestrictionViewModel(IAppCopySetter copySetter, IZenvimexAuthenticationSession authSession, IZenvimexAPIService apiService, IMvxMessenger messageHub)
		{
			_copySetter = copySetter;
			_authSession = authSession;
			_apiService = apiService;
			_messageHub = messageHub;

			_copySetter.RegisterCopy(ZenvimexAppCopy.CHANNEL_RESTRICTION_TITLE);
			_copySetter.RegisterCopy(ZenvimexAppCopy.CHANNEL_RESTRICTION_SUB_HEADING);
			_copySetter.RegisterCopy(ZenvimexAppCopy.CHANNEL_RESTRICTION_MESSAGE);
			_copySetter.RegisterCopy(ZenvimexAppCopy.CHANNEL_RESTRICTION_APPLY_TITLE);

			// Each returned copy item is matched by id to its property; the title goes to
			// NavigationTitle as a plain string.
			_copySetter.ApplyAsync((List<IFormattedText> formattedItems) =>
			{
				foreach (var item in formattedItems)
				{
					if (item.Id == ZenvimexAppCopy.CHANNEL_RESTRICTION_SUB_HEADING)
					{
						SubHeading = item;
					}
					else if (item.Id == ZenvimexAppCopy.CHANNEL_RESTRICTION_MESSAGE)
					{
						Message = item;
					}
					else if (item.Id == ZenvimexAppCopy.CHANNEL_RESTRICTION_APPLY_TITLE)
					{
						ApplyTitle = item;
					}
					else if (item.Id == ZenvimexAppCopy.CHANNEL_RESTRICTION_TITLE)
					{
						NavigationTitle = item.StringValue;
					}
					if (item.Id == ZenvimexAppCopy.CHANNEL_RESTRICTION_TITLE)
						NavigationTitle = item.StringValue;
				}
			});

			// Loading runs on a pool thread and is not awaited, so the constructor returns before
			// the channel list exists.
			Task.Run(async () =>
				{
					await LoadChannelOptions();
				});
		}

		private async Task LoadChannelOptions()
		{
			// Keeps only channels flagged IsKids whose Code is in the session entitlements; with
			// null entitlements the list is empty.
			var kidsChannels = from x in ((IZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync()).ChannelManager.Channels
							   where _authSession.Entitlements != null && _authSession.Entitlements.Contains(x.Code) && x.IsKids
							   select x;

			_channelOptions = new List<Selection<Channel>>();

			foreach (var channel in kidsChannels)
			{
				_channelOptions.Add(new Selection<Channel>
					{
						Title = new PhxFormattedText(channel.Name),
						Identifier = channel,
						Selected = !_authSession.IsChannelRestricted(channel),
						Enabled = _authSession.ChannelRestrictionsEnabled
					});
			}

			// Options are ordered by ChannelId, whatever order the setup bundle returned them in.
			_channelOptions.Sort((x, y) =>
			{
				return x.Identifier.ChannelId.CompareTo(y.Identifier.ChannelId);
			});

			// The backing field was filled directly, so the change is raised once here. Listeners
			// are attached only after the list is complete.
			RaisePropertyChanged(()=>ChannelOptions);
			SetupSettingsListeners();
		}

		public async override Task Finalize()
		{
			await base.Finalize();
			ClearSettingsChangeListeners();
		}

		private void ClearSettingsChangeListeners()
		{
			foreach (var currentListener in SettingsListeners)
			{
				currentListener.Clear();
			}
			SettingsListeners.Clear();
		}


		private void SetupSettingsListeners()
		{
			// Existing listeners are cleared first so a repeated load does not leave two handlers
			// on one option.
			ClearSettingsChangeListeners();

			foreach (var currentOption in ChannelOptions)
			{
				var currentSelection = currentOption;
				var currentListener = new MvxPropertyChangedListener(currentSelection);
				currentListener.Listen(() => currentSelection.Selected, HandleSettingsChanges);

				SettingsListeners.Add(currentListener);
			}
		}
		/// <summary>
		/// Selected means allowed, so a deselected option is restricted: Selected false passes true
		/// to ToggleChannelRestriction.
		/// </summary>
		private void HandleSettingsChanges(object sender, PropertyChangedEventArgs args)
		{
			var selection = sender as Selection<Channel>;
			_authSession.ToggleChannelRestriction(selection.Identifier, !selection.Selected);
			_messageHub.Publish(new InvalidatePageBundleMessage(this, "ChannelRestrictionViewModel") { ChangeOccured = true });
		}

		/// <summary>
		/// Inverts the session flag, then copies the new state into every option's Enabled so the
		/// list follows the master switch.
		/// </summary>
		private void ToggleChannelRestrictionsCommandExecute()
		{
			_authSession.SetChannelRestrictionEnabled(!_authSession.ChannelRestrictionsEnabled);

			// Options are updated only once the channel list has loaded; before that ChannelOptions
			// is still null.
			if (ChannelOptions != null)
			{
				foreach (var currentOption in ChannelOptions)
				{
					currentOption.Enabled = _authSession.ChannelRestrictionsEnabled;
				}
			}
			RaisePropertyChanged(() => RestrictionsEnabled);
			_messageHub.Publish(new InvalidatePageBundleMessage(this, "ChannelRestrictionViewModel") { ChangeOccured = true });
		}
	}
}
