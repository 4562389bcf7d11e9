// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): the binding of a target event to a
// command (e.g. "Click OpenCommand").
using System;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.Bindings.Target
{
    /// <summary>When the target raises the event, runs the bound command if it can execute (with a null parameter).</summary>
    public class MvxEventInfoTargetBinding : MvxTargetBinding
    {
        private readonly EventInfo _targetEventInfo;
        private readonly Delegate _handler;
        private ICommand _command;

        public MvxEventInfoTargetBinding(object target, EventInfo targetEventInfo)
            : base(target)
        {
            _targetEventInfo = targetEventInfo;
            _handler = targetEventInfo.CreateHandler(OnTargetEvent);
            _targetEventInfo.AddEventHandler(target, _handler);
        }

        public override Type TargetType
        {
            get { return typeof(ICommand); }
        }

        public override void SetValue(object value)
        {
            _command = value as ICommand;
            if (value != null && _command == null)
            {
                MvxBindingTrace.Warning("The event {0} is bound to a {1}, not a command", _targetEventInfo.Name, value.GetType().Name);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _targetEventInfo.RemoveEventHandler(Target, _handler);
            }

            base.Dispose(isDisposing);
        }

        private void OnTargetEvent()
        {
            var command = _command;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
