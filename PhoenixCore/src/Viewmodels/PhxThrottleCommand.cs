using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// A command that ignores repeats: an execution inside the throttle window of the previous
    /// accepted one is dropped. An accepted execution does not run inline; it is posted to the
    /// caller's synchronization context (the UI thread) or, without one, to a pool thread.
    /// </summary>
    public partial class PhxThrottleCommand : IMvxCommand
    {
        public const int DefaultThrottleMS = 500;

        private readonly IMvxCommand _command;
        private readonly PhxThrottle _throttle;

        public PhxThrottleCommand(Action execute, int throttleMS = DefaultThrottleMS)
            : this(new MvxCommand(execute), throttleMS)
        {
        }

        protected PhxThrottleCommand(IMvxCommand command, int throttleMS)
        {
            _command = command;
            _throttle = new PhxThrottle(throttleMS);
        }

        public event EventHandler CanExecuteChanged
        {
            add { _command.CanExecuteChanged += value; }
            remove { _command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (_throttle.Throttled())
            {
                return;
            }

            PhxThrottleCommandDispatch.Post(() => _command.Execute(parameter));
        }

        public void Execute()
        {
            Execute(null);
        }

        public void RaiseCanExecuteChanged()
        {
            _command.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// The throttled command with a parameter converted to <typeparamref name="T"/>.
    /// </summary>
    public partial class PhxThrottleCommand<T> : PhxThrottleCommand
    {
        public PhxThrottleCommand(Action<T> execute, int throttleMS = DefaultThrottleMS)
            : base(new MvxCommand<T>(execute), throttleMS)
        {
        }
    }

    internal static class PhxThrottleCommandDispatch
    {
        public static void Post(Action action)
        {
            Action guarded = () =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    MvxTrace.Error("Throttled command failed: {0}", ex);
                }
            };

            var context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => guarded(), null);
            }
            else
            {
                Task.Run(guarded);
            }
        }
    }
}
