/*
 * Popover view model that reads its PopoverType from the navigation parameters during
 * initialisation and exposes a bindable dismissal flag. The rest of the selection behaviour comes
 * from the base dialog.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using System;
using System.Threading.Tasks;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    public class PopoverViewModel : DialogSelectionViewModel<IPromptOption>, IPhxPopoverViewModel
    {
        public PhxPopoverType PopoverType
        {
            get;
            private set;
        }

		/// <summary>
		/// if true this triggers a dismissal of the popover if false ignored and the backend flow dictates the dismissal
		/// </summary>
		public bool DismissPopoverRequested
		{
			get
			{
				return _dismissPopoverRequested;
			}
			set
			{
				SetProperty(ref _dismissPopoverRequested, value);
			}
		}

        public override Task Initialize()
		{
            if (ParameterBundle?.Data != null)
            {
                // A missing or empty value leaves PopoverType unchanged. A name that isn't a
                // PhxPopoverType member makes Enum.Parse throw before base initialisation runs.
                string popoverType = ParameterBundle?.Data.SafeGet("PopoverType", "");
                if (!String.IsNullOrEmpty(popoverType))
                {
                    PopoverType = (PhxPopoverType)Enum.Parse(typeof(PhxPopoverType), popoverType);
                }
            }
            return base.Initialize();
        }

		private bool _dismissPopoverRequested;
    }
}
