// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): commands built by convention from an owner's
// methods (IMvxCommandCollection, MvxCommandCollectionBuilder).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Input;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxCommandCollection
    {
        /// <summary>The command of that name, or null.</summary>
        ICommand this[string name] { get; }
    }

    /// <summary>
    /// Makes a command of each public method named "XxxCommand" with at most one parameter; the
    /// command is found under "Xxx" and under the method's own name. A public bool property
    /// "CanXxx" decides CanExecute, and its change (on an INotifyPropertyChanged owner) raises
    /// CanExecuteChanged.
    /// </summary>
    public class MvxCommandCollectionBuilder
    {
        public MvxCommandCollectionBuilder()
        {
            CommandSuffix = "Command";
            CanExecutePrefix = "Can";
        }

        public string CommandSuffix { get; set; }

        public string CanExecutePrefix { get; set; }

        public virtual IMvxCommandCollection BuildCollectionFor(object owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            var collection = new MvxCommandCollection(owner as INotifyPropertyChanged);
            var methods = owner.GetType()
                               .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                               .Where(m => !m.IsSpecialName && !m.ContainsGenericParameters)
                               .Where(m => m.Name.Length > CommandSuffix.Length && m.Name.EndsWith(CommandSuffix, StringComparison.Ordinal))
                               .Where(m => m.GetParameters().Length <= 1 && m.GetParameters().All(p => !p.ParameterType.IsByRef));
            foreach (var method in methods)
            {
                var name = method.Name.Substring(0, method.Name.Length - CommandSuffix.Length);
                var canExecute = owner.GetType().GetProperty(CanExecutePrefix + name, BindingFlags.Public | BindingFlags.Instance);
                if (canExecute != null && (canExecute.PropertyType != typeof(bool) || !canExecute.CanRead))
                {
                    canExecute = null;
                }

                collection.Add(name, method.Name, new MethodCommand(owner, method, canExecute), canExecute?.Name);
            }

            return collection;
        }

        private sealed class MvxCommandCollection : IMvxCommandCollection
        {
            private readonly Dictionary<string, MethodCommand> _commands = new Dictionary<string, MethodCommand>();
            private readonly Dictionary<string, List<MethodCommand>> _byCanExecuteProperty = new Dictionary<string, List<MethodCommand>>();

            public MvxCommandCollection(INotifyPropertyChanged owner)
            {
                if (owner != null)
                {
                    owner.PropertyChanged += OnOwnerPropertyChanged;
                }
            }

            public ICommand this[string name]
            {
                get { return name != null && _commands.TryGetValue(name, out var command) ? command : null; }
            }

            public void Add(string name, string methodName, MethodCommand command, string canExecuteProperty)
            {
                _commands[name] = command;
                _commands[methodName] = command;
                if (canExecuteProperty != null)
                {
                    if (!_byCanExecuteProperty.TryGetValue(canExecuteProperty, out var list))
                    {
                        list = new List<MethodCommand>();
                        _byCanExecuteProperty[canExecuteProperty] = list;
                    }

                    list.Add(command);
                }
            }

            private void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var affected = string.IsNullOrEmpty(e.PropertyName)
                    ? _byCanExecuteProperty.Values.SelectMany(list => list).ToList()
                    : _byCanExecuteProperty.TryGetValue(e.PropertyName, out var list) ? list : null;
                if (affected == null)
                {
                    return;
                }

                foreach (var command in affected)
                {
                    command.RaiseCanExecuteChanged();
                }
            }
        }

        private sealed class MethodCommand : IMvxCommand
        {
            private readonly object _owner;
            private readonly MethodInfo _method;
            private readonly PropertyInfo _canExecute;

            public MethodCommand(object owner, MethodInfo method, PropertyInfo canExecute)
            {
                _owner = owner;
                _method = method;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return _canExecute == null || (bool)_canExecute.GetValue(_owner);
            }

            public bool CanExecute()
            {
                return CanExecute(null);
            }

            public void Execute(object parameter)
            {
                if (!CanExecute(parameter))
                {
                    return;
                }

                var arguments = _method.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { parameter };
                try
                {
                    _method.Invoke(_owner, arguments);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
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
    }
}
