// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the "Click" and "LongClick" bindings of a
// view to a command; the view is enabled while the command can execute.
using System;
using System.Windows.Input;
using Android.Views;

namespace MvvmCross.Binding.Droid.Target
{
    /// <summary>
    /// Binds a view's Click, or its LongClick when longClick is true, to an ICommand: a press runs
    /// the command only while CanExecute(null) holds, only then marks a long click handled, and
    /// keeps Enabled in step with CanExecuteChanged.
    /// </summary>
    public class MvxViewClickBinding : MvxAndroidTargetBinding<View, ICommand>
    {
        private readonly bool _longClick;
        private ICommand _command;

        public MvxViewClickBinding(View target, bool longClick = false)
            : base(target)
        {
            _longClick = longClick;
            if (longClick)
            {
                target.LongClick += OnLongClick;
            }
            else
            {
                target.Click += OnClick;
            }
        }

        protected override void SetValueImpl(View target, ICommand value)
        {
            if (_command != null)
            {
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            }

            _command = value;
            if (_command != null)
            {
                _command.CanExecuteChanged += OnCanExecuteChanged;
            }

            RefreshEnabled();
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_longClick)
                {
                    Target.LongClick -= OnLongClick;
                }
                else
                {
                    Target.Click -= OnClick;
                }

                if (_command != null)
                {
                    _command.CanExecuteChanged -= OnCanExecuteChanged;
                    _command = null;
                }
            }

            base.Dispose(isDisposing);
        }

        private bool Execute()
        {
            var command = _command;
            if (command == null || !command.CanExecute(null))
            {
                return false;
            }

            command.Execute(null);
            return true;
        }

        private void OnClick(object sender, EventArgs e)
        {
            Execute();
        }

        private void OnLongClick(object sender, View.LongClickEventArgs e)
        {
            e.Handled = Execute();
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            RefreshEnabled();
        }

        private void RefreshEnabled()
        {
            Target.Enabled = _command != null && _command.CanExecute(null);
        }
    }
}
