// Stand-in for MvvmCross 5 (MvvmCross.Binding.ValueConverters): the converter behind a binding's
// "CommandParameter=..." option, which hands the bound command on with that parameter.
using System;
using System.Globalization;
using System.Windows.Input;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.ValueConverters
{
    /// <summary>The bound command, wrapped so that it runs with the converter parameter.</summary>
    public class MvxCommandParameterValueConverter : MvxValueConverter<ICommand, ICommand>
    {
        protected override ICommand Convert(ICommand value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new MvxWrappingCommand(value, parameter);
        }
    }

    /// <summary>A command that runs another with a fixed parameter, whatever it is given.</summary>
    public class MvxWrappingCommand : ICommand
    {
        private readonly ICommand _wrapped;
        private readonly object _commandParameter;

        public MvxWrappingCommand(ICommand wrapped, object commandParameter)
        {
            _wrapped = wrapped;
            _commandParameter = commandParameter;
        }

        public event EventHandler CanExecuteChanged
        {
            add { _wrapped.CanExecuteChanged += value; }
            remove { _wrapped.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _wrapped.CanExecute(_commandParameter);
        }

        public void Execute(object parameter)
        {
            _wrapped.Execute(_commandParameter);
        }
    }
}
