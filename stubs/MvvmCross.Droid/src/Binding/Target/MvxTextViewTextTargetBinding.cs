// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the "Text" binding of a TextView, two-way
// on an EditText (typed text goes back to the source).
using System;
using Android.Widget;

namespace MvvmCross.Binding.Droid.Target
{
    /// <summary>
    /// Binds a TextView's Text, two-way only on an EditText: AfterTextChanged reports typed text,
    /// and a null source value shows as empty text.
    /// </summary>
    public class MvxTextViewTextTargetBinding : MvxAndroidTargetBinding<TextView, string>
    {
        private bool _subscribed;

        public MvxTextViewTextTargetBinding(TextView target)
            : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => Target is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        public override void SubscribeToEvents()
        {
            if (!_subscribed)
            {
                _subscribed = true;
                Target.AfterTextChanged += OnAfterTextChanged;
            }
        }

        protected override void SetValueImpl(TextView target, string value)
        {
            value = value ?? string.Empty;
            if (target.Text != value)
            {
                target.Text = value;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed)
            {
                _subscribed = false;
                Target.AfterTextChanged -= OnAfterTextChanged;
            }

            base.Dispose(isDisposing);
        }

        private void OnAfterTextChanged(object sender, EventArgs e)
        {
            FireValueChanged(Target.Text);
        }
    }
}
