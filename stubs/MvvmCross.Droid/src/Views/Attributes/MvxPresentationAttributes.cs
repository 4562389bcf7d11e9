// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views.Attributes): the Android presentation attributes:
// an activity, a fragment in a host activity's (or host fragment's) container, a dialog fragment.
using System;
using Android.OS;
using MvvmCross.Core.Views;

namespace MvvmCross.Droid.Views.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
        /// <summary>Extras put into the activity's intent.</summary>
        public Bundle Extras { get; set; }
    }

    /// <summary>
    /// A fragment shown in <see cref="FragmentContentId"/> of the activity that shows
    /// <see cref="ActivityHostViewModelType"/> (the current activity when null; started first when
    /// another is current), or of the fragment of type <see cref="FragmentHostViewType"/>.
    /// An animation of int.MinValue is none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxFragmentPresentationAttribute(
            Type activityHostViewModelType = null,
            int fragmentContentId = Android.Resource.Id.Content,
            bool addToBackStack = false,
            int enterAnimation = int.MinValue,
            int exitAnimation = int.MinValue,
            int popEnterAnimation = int.MinValue,
            int popExitAnimation = int.MinValue,
            int transitionStyle = int.MinValue,
            Type fragmentHostViewType = null,
            bool isCacheableFragment = false,
            string tag = null)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
            EnterAnimation = enterAnimation;
            ExitAnimation = exitAnimation;
            PopEnterAnimation = popEnterAnimation;
            PopExitAnimation = popExitAnimation;
            TransitionStyle = transitionStyle;
            FragmentHostViewType = fragmentHostViewType;
            IsCacheableFragment = isCacheableFragment;
            Tag = tag;
        }

        public Type ActivityHostViewModelType { get; set; }

        public Type FragmentHostViewType { get; set; }

        public int FragmentContentId { get; set; }

        public bool AddToBackStack { get; set; }

        public int EnterAnimation { get; set; }

        public int ExitAnimation { get; set; }

        public int PopEnterAnimation { get; set; }

        public int PopExitAnimation { get; set; }

        public int TransitionStyle { get; set; }

        /// <summary>When true, a fragment of the view with this tag already in the container is shown again instead of a new one.</summary>
        public bool IsCacheableFragment { get; set; }

        /// <summary>The fragment's tag (and back stack name); the view's full name when null.</summary>
        public string Tag { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxDialogFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public bool Cancelable { get; set; } = true;
    }
}
