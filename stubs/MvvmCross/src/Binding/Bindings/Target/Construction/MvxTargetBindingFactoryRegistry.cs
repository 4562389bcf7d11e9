// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Target.Construction): MvxTargetBindingFactoryRegistry.
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), IMvxPluginTargetBindingFactory> _factories = new Dictionary<(Type, string), IMvxPluginTargetBindingFactory>();

        public void RegisterFactory(IMvxPluginTargetBindingFactory factory)
        {
            _factories[(factory.TargetType, factory.TargetName)] = factory;
        }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            if (target == null || string.IsNullOrEmpty(targetName))
            {
                return null;
            }

            var type = target.GetType();
            foreach (var candidate in type.SelfBaseTypesAndInterfaces())
            {
                if (_factories.TryGetValue((candidate, targetName), out var factory))
                {
                    var binding = factory.CreateBinding(target, targetName);
                    if (binding != null)
                    {
                        return binding;
                    }
                }
            }

            var property = type.FindBindableProperty(targetName);
            if (property != null)
            {
                return new MvxPropertyInfoTargetBinding(target, property);
            }

            var eventInfo = type.GetEvent(targetName, BindingFlags.Public | BindingFlags.Instance);
            return eventInfo == null ? null : new MvxEventInfoTargetBinding(target, eventInfo);
        }
    }
}
