// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): a request for an already loaded view model.
using System;

namespace MvvmCross.Core.ViewModels
{
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(Type viewModelType)
            : base(viewModelType, null, null)
        {
        }

        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance)
            : base(viewModelInstance?.GetType(), null, null)
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }
}
