// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): MvxBindingNameRegistry, the default
// target names per view type.
using System;
using System.Collections.Generic;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxBindingNameRegistry : IMvxBindingNameRegistry
    {
        private readonly Dictionary<Type, string> _names = new Dictionary<Type, string>();

        public void AddOrOverwrite(Type type, string name)
        {
            _names[type] = name;
        }

        public string DefaultFor(Type type)
        {
            foreach (var candidate in type.SelfBaseTypesAndInterfaces())
            {
                if (_names.TryGetValue(candidate, out var name))
                {
                    return name;
                }
            }

            return null;
        }
    }
}
