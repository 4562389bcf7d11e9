/*
 * Drives a screen that lists the devices registered to the signed-in account and lets the user
 * remove one. The constructor moves copy registration onto a background task. The ApplyAsync
 * callback then fills the title, the remaining-registrations text and the message, and it builds
 * the device list when the this-device entry arrives. Selecting a device shows a confirmation
 * prompt off the calling thread. If the user confirms, the device is kicked off, and the session
 * then either logs out, when the removed device is flagged as self, or calls RefreshCopyAsync.
 */
namespace Zenvimex.Core
{
	using MvvmCross.Core.ViewModels;
	using Phoenix.Core;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using System;
	using Zenvimex.API.Authentication;
    using Phoenix.Core.Authentication;

    public class ManageDevicesViewModel : PhxViewModel
	{
		private IFormattedText _title;
		private IFormattedText _registrationsRemaining;
		private MvxCommand<Selection<IDeviceInfo>> _selectCommand;
		private List<Selection<IDeviceInfo>> _devices;
		private int _deviceCount;
        private IFormattedText _message;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IAppCopySetter _copySetter;
        private readonly IFlowFactory _flowFactory;
        private readonly IPhxNavigationService _navigationService;

        public IFormattedText Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		public IFormattedText RegistrationsRemaining
		{
			get { return _registrationsRemaining; }
			set { SetProperty(ref _registrationsRemaining, value); }
		}

		public MvxCommand<Selection<IDeviceInfo>> SelectCommand
		{
			get
			{
				if (_selectCommand == null)
				{
					// The command body only starts ExecuteSelectionCommandAsync on a thread-pool
					// task and does not await it, so the command returns at once.
					_selectCommand = new MvxCommand<Selection<IDeviceInfo>>((sel) => Task.Run(() => ExecuteSelectionCommandAsync(sel)));
				}

				return _selectCommand;
			}
		}

        public List<Selection<IDeviceInfo>> Devices
		{
			get { return _devices; }
			set { SetProperty(ref _devices, value); }
		}

		public int DeviceCount
		{
			get { return _deviceCount; }
			set { SetProperty(ref _deviceCount, value); }
		}

        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

		public ManageDevicesViewModel(IZenvimexAuthenticationSession authSession, IAppCopySetter copySetter, IFlowFactory flowFactory, IPhxNavigationService navigationService)
		{
            _authSession = authSession;
            _flowFactory = flowFactory;
            _navigationService = navigationService;
            _copySetter = copySetter;

            PhxTask.RunOnBackground(() =>
            {
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT);
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED);
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_TITLE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_REGISTRATIONS_REMAINING);
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_ABOUT);
                // The current device's nickname is passed along with this key and with the
                // own-device confirmation key below.
                _copySetter.RegisterCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_THIS_DEVICE, _authSession.CurrentDevice().DeviceNickname);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_TITLE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_TEXT);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_OWNDEVICE_TEXT, _authSession.CurrentDevice().DeviceNickname);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_PRIMARYACTION);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_SECONDARYACTION);

                _copySetter.ApplyAsync(formattedItems =>
                {
                    foreach (var i in formattedItems)
                    {
                        if (i.Id == ZenvimexAppCopy.DEVICE_MANAGEMENT_TITLE)
                        {
                            NavigationTitle = i.StringValue;
                            Title = i;
                        }
                        else if (i.Id == ZenvimexAppCopy.DEVICE_MANAGEMENT_REGISTRATIONS_REMAINING)
                        {
                            // The session's remaining count is applied as a copy parameter at the
                            // moment the copy arrives.
                            RegistrationsRemaining = i.WithCopyParams(_authSession.RemainingRegistrations);
                        }
                        else if (i.Id == ZenvimexAppCopy.DEVICE_MANAGEMENT_ABOUT)
                        {
                            Message = i;
                        }
                        else if (i.Id == ZenvimexAppCopy.DEVICE_MANAGEMENT_THIS_DEVICE)
                        {
                            // The list is built only when the this-device item is among the
                            // delivered items; by then every key LoadDeviceList reads has been
                            // registered.
                            LoadDeviceList();
                        }
                    }
                });
            });
        }

		private void LoadDeviceList()
		{
			var defaultPrompt = _copySetter.GetCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT);
			// The disabled prompt replaces the default only when no registrations remain and that
			// key resolves without IdFailure; otherwise the default prompt stays, even at zero.
			if (_authSession.RemainingRegistrations == 0 && !_copySetter.GetCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED).IdFailure)
			{
				defaultPrompt = _copySetter.GetCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED);
			}

			var items = new List<Selection<IDeviceInfo>>();
			foreach (var device in _authSession.Devices)
			{
				IFormattedText deviceNickName;
				// The current device is shown with the this-device copy instead of its raw
				// nickname.
				if (device != _authSession.CurrentDevice())
				{
					deviceNickName = new PhxFormattedText(device.DeviceNickname);
				}
				else
				{
					deviceNickName = _copySetter.GetCopy(ZenvimexAppCopy.DEVICE_MANAGEMENT_THIS_DEVICE);
				}

				// Every row shares one prompt. Enabled needs a remaining count above zero and a
				// non-static device: with 0 remaining every row is disabled, and with 2 remaining
				// only static devices are.
				items.Add(new Selection<IDeviceInfo>
				{
					Title = deviceNickName,
					Prompt = defaultPrompt,
					Identifier = device,
					Enabled = _authSession.RemainingRegistrations > 0 && !device.IsStaticDevice
				});
			}

			// DeviceCount is set before Devices, and both raise change notifications from this one
			// rebuild.
			DeviceCount = items.Count;
			Devices = items;
		}

		private async Task ExecuteSelectionCommandAsync(Selection<IDeviceInfo> device)
		{
			// Removing the current device uses a different confirmation text; in both cases the
			// chosen device's nickname is applied as the copy parameter on the next line.
			var dialogMessage = device.Identifier == _authSession.CurrentDevice() ? _copySetter.GetCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_OWNDEVICE_TEXT) : _copySetter.GetCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_TEXT);
			dialogMessage = dialogMessage.WithCopyParams(device.Identifier.DeviceNickname);

			var worker = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().WithOptionList(new List<IPromptOption>()
			{
				new PromptOption
				{
					// Index 0 is the confirming action and index 1 the escape; the check after
					// ExecuteAsync relies on these indexes.
					Index = 0,
					Prompt = _copySetter.GetCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_PRIMARYACTION).StringValue,
					Style = PromptStyle.Important
				},
				new PromptOption
				{
					Index = 1,
					Prompt = _copySetter.GetCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_SECONDARYACTION).StringValue,
					Style = PromptStyle.Escape
				}
			}).WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.LOGIN_KICKOFF_CONFIRMKICKDEVICE_TITLE)).WithMessage(dialogMessage).WithCreator(this) as IPromptFlowWorker;

			var result = await worker.ExecuteAsync();
			// Nothing happens unless the prompt completed successfully and the user chose the
			// confirming option.
			if (result.Success && worker.SelectedOption.Index == 0)
			{
				await _authSession.DeviceKickoff(device.Identifier);
                // The device's self flag, not the CurrentDevice comparison used for the message,
                // decides whether the session logs out after the kickoff.
                if (device.Identifier.self == true)
                {
                    await _authSession.Logout();
                }
                else
                {
                    await _copySetter.RefreshCopyAsync();
                }
			}
		}
	}
}
