using System;
using MvvmCross.Droid.Views.Attributes;

namespace Phoenix.Platform.Droid.Controls
{
    /// <summary>
    /// The containers a fragment can name instead of a host view model type.
    /// </summary>
    public enum MvxContainer
    {
        /// <summary>The activity of the main screen (the bottom of the navigation stack).</summary>
        Root,
    }

    /// <summary>
    /// A fragment shown in <see cref="MvxFragmentPresentationAttribute.FragmentContentId"/> of a
    /// container's activity (the presenter finds the activity when it shows the fragment).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class MvxFragmentAttribute : MvxFragmentPresentationAttribute
    {
        public MvxFragmentAttribute(MvxContainer container, int fragmentContentId, bool addToBackStack)
            : base(null, fragmentContentId, addToBackStack)
        {
            Container = container;
        }

        public MvxContainer Container { get; }
    }

    /// <summary>
    /// Marks a view whose view model is the type its ViewModel property declares, as the views
    /// lookup finds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFromDroidViewModelAttribute : Attribute
    {
    }
}
