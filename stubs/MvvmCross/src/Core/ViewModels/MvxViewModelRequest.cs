// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxViewModelRequest, a request to show a view
// model: its type, its parameters and how to present it.
using System;
using System.Collections.Generic;

namespace MvvmCross.Core.ViewModels
{
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest()
        {
            ParameterValues = new Dictionary<string, string>();
            PresentationValues = new Dictionary<string, string>();
            RequestedBy = MvxRequestedBy.Unknown;
        }

        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle)
            : this(viewModelType, parameterBundle, presentationBundle, MvxRequestedBy.Unknown)
        {
        }

        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle?.Data ?? new Dictionary<string, string>();
            PresentationValues = presentationBundle?.Data ?? new Dictionary<string, string>();
            RequestedBy = requestedBy ?? MvxRequestedBy.Unknown;
        }

        public Type ViewModelType { get; set; }

        /// <summary>The values passed to the view model's Init methods, by parameter name.</summary>
        public IDictionary<string, string> ParameterValues { get; set; }

        /// <summary>The values the presenter reads to decide how to show the view.</summary>
        public IDictionary<string, string> PresentationValues { get; set; }

        public MvxRequestedBy RequestedBy { get; set; }
    }
}
