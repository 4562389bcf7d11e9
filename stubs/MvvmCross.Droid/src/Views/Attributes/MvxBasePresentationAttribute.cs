// Stand-in for MvvmCross 5 (MvvmCross.Core.Views): the base of presentation attributes and what a
// presenter does for each kind of attribute.
using System;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Core.Views
{
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        /// <summary>The view the attribute is on (set when the presenter reads it from the view).</summary>
        public Type ViewType { get; set; }

        public Type ViewModelType { get; set; }
    }

    /// <summary>How a presenter shows a view for an attribute kind, and closes a view model shown so.</summary>
    public class MvxPresentationAttributeAction
    {
        /// <summary>Shows the view type with the attribute for the request.</summary>
        public Action<Type, MvxBasePresentationAttribute, MvxViewModelRequest> ShowAction { get; set; }

        /// <summary>Closes the view model's view; false when it is not shown so.</summary>
        public Func<IMvxViewModel, MvxBasePresentationAttribute, bool> CloseAction { get; set; }
    }
}
