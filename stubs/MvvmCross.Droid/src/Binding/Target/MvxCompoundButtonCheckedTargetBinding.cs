// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the two-way "Checked" binding of a
// compound button (check box, switch, toggle).
using Android.Widget;

namespace MvvmCross.Binding.Droid.Target
{
    /// <summary>
    /// Binds a compound button's Checked two-way: CheckedChange reports the button's state to the
    /// source, and a source value sets Checked only when it differs.
    /// </summary>
    public class MvxCompoundButtonCheckedTargetBinding : MvxAndroidTargetBinding<CompoundButton, bool>
    {
        private bool _subscribed;

        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target)
            : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            if (!_subscribed)
            {
                _subscribed = true;
                Target.CheckedChange += OnCheckedChange;
            }
        }

        protected override void SetValueImpl(CompoundButton target, bool value)
        {
            if (target.Checked != value)
            {
                target.Checked = value;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed)
            {
                _subscribed = false;
                Target.CheckedChange -= OnCheckedChange;
            }

            base.Dispose(isDisposing);
        }

        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            FireValueChanged(Target.Checked);
        }
    }
}
