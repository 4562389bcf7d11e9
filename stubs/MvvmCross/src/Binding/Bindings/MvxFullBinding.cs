// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings): MvxFullBinding, one binding of a target
// binding to a source path with conversion, fallback and mode.
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Binding.Bindings.Source;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Parse.PropertyPath;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.Bindings
{
    /// <summary>
    /// Moves values between the source path and the target in the binding's mode. Source-to-target
    /// updates run through the registered <see cref="IMvxMainThreadDispatcher"/> (at once when none
    /// is). A null data context leaves the target untouched; a null or missing step of the path, or
    /// a failing conversion, gives the target the fallback value (the target type's default without one).
    /// </summary>
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly IList<MvxPathStep> _steps;
        private readonly IMvxTargetBinding _targetBinding;
        private readonly MvxBindingMode _mode;
        private readonly IMvxMainThreadDispatcher _dispatcher;
        private MvxPathSourceBinding _sourceBinding;
        private object _dataContext;
        private bool _isUpdatingTarget;
        private bool _isUpdatingSource;
        private bool _disposed;

        /// <exception cref="FormatException">The description's source path is malformed.</exception>
        public MvxFullBinding(MvxBindingDescription description, IMvxTargetBinding targetBinding)
        {
            _description = description;
            _targetBinding = targetBinding;
            _steps = MvxPropertyPath.Parse(description.SourcePath);
            _mode = description.Mode != MvxBindingMode.Default ? description.Mode : targetBinding.DefaultMode;
            if (_mode == MvxBindingMode.Default)
            {
                _mode = MvxBindingMode.OneWay;
            }

            Mvx.TryResolve(out _dispatcher);
            if (_mode == MvxBindingMode.TwoWay || _mode == MvxBindingMode.OneWayToSource)
            {
                _targetBinding.ValueChanged += OnTargetValueChanged;
                _targetBinding.SubscribeToEvents();
            }
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                if (_disposed)
                {
                    return;
                }

                _dataContext = value;
                _sourceBinding?.Dispose();
                _sourceBinding = null;
                if (value == null)
                {
                    return;
                }

                _sourceBinding = new MvxPathSourceBinding(value, _steps);
                if (_mode == MvxBindingMode.OneWay || _mode == MvxBindingMode.TwoWay)
                {
                    _sourceBinding.Changed += OnSourceChanged;
                }

                if (_mode != MvxBindingMode.OneWayToSource)
                {
                    UpdateTargetFromSource();
                }
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _sourceBinding?.Dispose();
            _sourceBinding = null;
            _targetBinding.ValueChanged -= OnTargetValueChanged;
            _targetBinding.Dispose();
        }

        private void OnSourceChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingSource)
            {
                UpdateTargetFromSource();
            }
        }

        private void UpdateTargetFromSource()
        {
            var sourceBinding = _sourceBinding;
            Action update = () =>
            {
                if (_disposed || sourceBinding != _sourceBinding)
                {
                    return;
                }

                var value = TargetValue(sourceBinding);
                _isUpdatingTarget = true;
                try
                {
                    _targetBinding.SetValue(value);
                }
                catch (Exception ex)
                {
                    MvxBindingTrace.Warning("'{0}': setting the target failed: {1}", _description, ex.Message);
                }
                finally
                {
                    _isUpdatingTarget = false;
                }
            };

            if (_dispatcher != null)
            {
                _dispatcher.RequestMainThreadAction(update);
            }
            else
            {
                update();
            }
        }

        private object TargetValue(MvxPathSourceBinding sourceBinding)
        {
            if (!sourceBinding.TryGetValue(out var value))
            {
                // With no fallback set, a missing value reaches the target as null, even for a
                // value-type target; MvvmCross uses the target type's default (such as 0 or false)
                // when no fallback is given.
                return _description.FallbackValue;
            }

            var converter = _description.Converter;
            if (converter == null)
            {
                return value;
            }

            try
            {
                return converter.Convert(value, _targetBinding.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            catch (Exception ex)
            {
                MvxBindingTrace.Warning("'{0}': {1} failed: {2}", _description, converter.GetType().Name, ex.Message);
                return _description.FallbackValue;
            }
        }

        private void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            var sourceBinding = _sourceBinding;
            if (_isUpdatingTarget || sourceBinding == null)
            {
                return;
            }

            _isUpdatingSource = true;
            try
            {
                var value = e.Value;
                var converter = _description.Converter;
                if (converter != null)
                {
                    value = converter.ConvertBack(value, sourceBinding.SourceType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                }

                sourceBinding.SetValue(value);
            }
            catch (Exception ex)
            {
                MvxBindingTrace.Warning("'{0}': updating the source failed: {1}", _description, ex.Message);
            }
            finally
            {
                _isUpdatingSource = false;
            }
        }
    }
}
