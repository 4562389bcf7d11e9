// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target): MvxPropertyInfoTargetBinding, the
// binding to a plain public property of the target.
using System;
using System.ComponentModel;
using System.Reflection;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.Bindings.Target
{
    /// <summary>
    /// Sets the property. Target changes are passed back when the target raises a
    /// "{Property}Changed" event (then the default mode is TwoWay) or else, for a TwoWay or
    /// OneWayToSource binding, INotifyPropertyChanged for the property. Disposing sets a property
    /// marked [MvxSetToNullAfterBinding] to null.
    /// </summary>
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private readonly EventInfo _changedEvent;
        private Delegate _changedHandler;
        private INotifyPropertyChanged _notifyingTarget;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target)
        {
            TargetPropertyInfo = targetPropertyInfo;
            _changedEvent = target?.GetType().GetEvent(targetPropertyInfo.Name + "Changed", BindingFlags.Public | BindingFlags.Instance);
        }

        protected PropertyInfo TargetPropertyInfo { get; }

        public override Type TargetType
        {
            get { return TargetPropertyInfo.PropertyType; }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return _changedEvent != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay; }
        }

        public override void SubscribeToEvents()
        {
            if (Target == null || _changedHandler != null || _notifyingTarget != null)
            {
                return;
            }

            if (_changedEvent != null)
            {
                _changedHandler = _changedEvent.CreateHandler(OnTargetChanged);
                _changedEvent.AddEventHandler(Target, _changedHandler);
            }
            else if (Target is INotifyPropertyChanged notifying)
            {
                _notifyingTarget = notifying;
                _notifyingTarget.PropertyChanged += OnTargetPropertyChanged;
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (TargetPropertyInfo.SetMethod == null || !TargetPropertyInfo.SetMethod.IsPublic)
            {
                MvxBindingTrace.Warning("{0}.{1} has no public setter", target.GetType().Name, TargetPropertyInfo.Name);
                return;
            }

            TargetPropertyInfo.SetValue(target, value);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
            {
                if (_changedHandler != null)
                {
                    _changedEvent.RemoveEventHandler(Target, _changedHandler);
                    _changedHandler = null;
                }

                if (_notifyingTarget != null)
                {
                    _notifyingTarget.PropertyChanged -= OnTargetPropertyChanged;
                    _notifyingTarget = null;
                }

                if (TargetPropertyInfo.GetCustomAttribute<MvxSetToNullAfterBindingAttribute>() != null
                    && TargetPropertyInfo.SetMethod != null && TargetPropertyInfo.SetMethod.IsPublic
                    && !TargetPropertyInfo.PropertyType.IsValueType)
                {
                    TargetPropertyInfo.SetValue(Target, null);
                }
            }

            base.Dispose(isDisposing);
        }

        private void OnTargetChanged()
        {
            FireValueChanged(TargetPropertyInfo.GetValue(Target));
        }

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == TargetPropertyInfo.Name)
            {
                OnTargetChanged();
            }
        }
    }
}
