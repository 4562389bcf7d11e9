using System;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Platform.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// "SW_Color": the view's background takes the bound colour (see
    /// <see cref="PhxViewStyleExtensions.TryGetGraphicsColor"/>); null removes the background.
    /// </summary>
    public class AndroidViewBackgroundColorBinding : MvxAndroidTargetBinding<View, object>
    {
        public AndroidViewBackgroundColorBinding(View target)
            : base(target)
        {
        }

        protected override void SetValueImpl(View target, object value)
        {
            if (value == null)
            {
                target.Background = null;
            }
            else if (PhxViewStyleExtensions.TryGetGraphicsColor(value, out var color))
            {
                target.SetBackgroundColor(color);
            }
        }
    }

    /// <summary>
    /// "ClickPreserveEnabled": a click on the view runs the bound command (when it can execute); unlike
    /// "Click", the view stays enabled or disabled as the layout or code left it.
    /// </summary>
    public class AndroidViewClickBindingPreserveEnabled : MvxAndroidTargetBinding<View, ICommand>
    {
        private ICommand _command;

        public AndroidViewClickBindingPreserveEnabled(View target)
            : base(target)
        {
            target.Click += OnClick;
        }

        protected override void SetValueImpl(View target, ICommand value)
        {
            _command = value;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
            {
                Target.Click -= OnClick;
            }

            base.Dispose(isDisposing);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (_command != null && _command.CanExecute(null))
            {
                _command.Execute(null);
            }
        }
    }

    /// <summary>
    /// "SW_AnimatedVisibility": true fades the view in, false fades it out and then removes it from
    /// the layout (gone).
    /// </summary>
    public class AndroidAnimatedVisibilityBinding : MvxAndroidTargetBinding<View, bool>
    {
        public const string BindingName = "SW_AnimatedVisibility";
        public const long FadeDurationMs = 250;

        private readonly PhxAlphaAnimator _animator;

        public AndroidAnimatedVisibilityBinding(View target)
            : base(target)
        {
            _animator = new PhxAlphaAnimator(target, FadeDurationMs);
        }

        protected override void SetValueImpl(View target, bool value)
        {
            _animator.AnimateAlpha(value);
        }
    }

    /// <summary>
    /// "SW_Focus", two-way: true gives the view the focus, false takes it away; the view's focus
    /// changes go back to the source.
    /// </summary>
    public class AndroidFocusBinding : MvxAndroidTargetBinding<View, bool>
    {
        private bool _subscribed;

        public AndroidFocusBinding(View target)
            : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            if (!_subscribed)
            {
                _subscribed = true;
                Target.FocusChange += OnFocusChange;
            }
        }

        protected override void SetValueImpl(View target, bool value)
        {
            if (value && !target.IsFocused)
            {
                target.RequestFocus();
            }
            else if (!value && target.IsFocused)
            {
                target.ClearFocus();
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed)
            {
                _subscribed = false;
                Target.FocusChange -= OnFocusChange;
            }

            base.Dispose(isDisposing);
        }

        private void OnFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            FireValueChanged(e.HasFocus);
        }
    }

    /// <summary>
    /// "ViewIndex", two-way, on a view that picks one of several (an <see cref="IViewIndex"/>): the
    /// bound index is set on it, and the index the user picks goes back to the source. Other views
    /// ignore it.
    /// </summary>
    public class ViewIndexBinding : MvxAndroidTargetBinding<View, int>
    {
        private bool _subscribed;

        public ViewIndexBinding(View target)
            : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            if (!_subscribed && Target is IViewIndex viewIndex)
            {
                _subscribed = true;
                viewIndex.IndexChanged += OnIndexChanged;
            }
        }

        protected override void SetValueImpl(View target, int value)
        {
            (target as IViewIndex)?.SetIndex(value, false);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed)
            {
                _subscribed = false;
                ((IViewIndex)Target).IndexChanged -= OnIndexChanged;
            }

            base.Dispose(isDisposing);
        }

        private void OnIndexChanged(object sender, MvxValueEventArgs<int> e)
        {
            FireValueChanged(e.Value);
        }
    }
}
