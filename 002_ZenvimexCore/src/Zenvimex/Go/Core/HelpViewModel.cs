/*
 * Fills the help "about" text from app copy. Construction starts a background task that registers
 * the about copy key and applies copy asynchronously. In the callback, the matching item is filled
 * with version and device details and stored in Message. SetProperty raises the change
 * notification. Message stays null until that callback runs.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
	public class HelpViewModel : PhxViewModel
	{
		IFormattedText _message;
		public IFormattedText Message 
		{
			get { return _message; }
			set 
			{ 
				SetProperty(ref _message, value);
			}
		}

		readonly IAppCopySetter _copySetter;

		public HelpViewModel(IAppCopySetter copySetter, IApplicationProperties appProperties, IPlatformProperties platformProperties)
		{
			_copySetter = copySetter;

			PhxTask.RunOnBackground(() =>
			{
				_copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_HELP_ABOUT);
				_copySetter.ApplyAsync(formattedItems =>
				{
					foreach (var item in formattedItems) 
					{
						if ( item.Id  == ZenvimexAppCopy.SETTINGS_HELP_ABOUT )
						{	
							// The values are passed in this order to fill the copy's parameters:
							// app version, setup version, device, firmware, then serial.
							Message = item.WithCopyParams(
								appProperties.Version,
								platformProperties.SetupVersion,
								platformProperties.Device,
								platformProperties.Firmware,
								platformProperties.Serial
							);
						}
					}
				});
			});
		}
	}
}
