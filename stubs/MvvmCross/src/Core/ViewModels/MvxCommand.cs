// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxCommand and MvxCommand<T>, commands over
// delegates (Execute runs only when CanExecute is true).
using System;
using System.Globalization;

namespace MvvmCross.Core.ViewModels
{
    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// A plain event that holds its handlers strongly. MvvmCross instead routes
        /// CanExecuteChanged through a command helper that by default holds them weakly.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A command whose parameter is converted to <typeparamref name="T"/> (null gives the default;
    /// enums and primitives are converted from other primitive or string values).
    /// </summary>
    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(ToParameter(parameter));
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(ToParameter(parameter));
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T ToParameter(object parameter)
        {
            if (parameter is T typed)
            {
                return typed;
            }

            if (parameter == null)
            {
                return default(T);
            }

            // Converting enums, strings and primitives happens only in this stub. MvvmCross just
            // casts the parameter (a null gives the default for a value type), so there a
            // mismatched type throws InvalidCastException.
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)(parameter is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, parameter));
            }

            if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                return (T)Convert.ChangeType(parameter, target, CultureInfo.InvariantCulture);
            }

            throw new InvalidCastException("MvxCommand<" + typeof(T).Name + "> cannot take a " + parameter.GetType().FullName);
        }
    }
}
