// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the visibility bindings of a view:
// "Visibility" (ViewStates, a bool, or a state's name such as "gone"), "Visible" and "Hidden" (bools).
using System;
using Android.Views;

namespace MvvmCross.Binding.Droid.Target
{
    public class MvxViewVisibilityTargetBinding : MvxAndroidTargetBinding<View, object>
    {
        public MvxViewVisibilityTargetBinding(View target)
            : base(target)
        {
        }

        /// <summary>A null value hides the view (gone), as a missing value does in MvvmCross.</summary>
        protected override void SetValueImpl(View target, object value)
        {
            switch (value)
            {
                case null:
                    target.Visibility = ViewStates.Gone;
                    break;
                case ViewStates state:
                    target.Visibility = state;
                    break;
                case bool visible:
                    target.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
                    break;
                case string text when Enum.TryParse(text, true, out ViewStates named):
                    target.Visibility = named;
                    break;
                case string text when bool.TryParse(text, out var flag):
                    target.Visibility = flag ? ViewStates.Visible : ViewStates.Gone;
                    break;
                default:
                    MvxBindingTrace.Warning("Visibility cannot be set from '{0}'", value);
                    break;
            }
        }
    }

    public class MvxViewVisibleTargetBinding : MvxAndroidTargetBinding<View, bool>
    {
        private readonly bool _hidden;

        /// <param name="hidden">True for "Hidden": true hides the view.</param>
        public MvxViewVisibleTargetBinding(View target, bool hidden)
            : base(target)
        {
            _hidden = hidden;
        }

        protected override void SetValueImpl(View target, bool value)
        {
            target.Visibility = value != _hidden ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
