// Stand-in for MvvmCross 5 (MvvmCross.Binding.Binders): MvxFromTextBinder, the binder.
using System;
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target.Construction;

namespace MvvmCross.Binding.Binders
{
    public class MvxFromTextBinder : IMvxBinder
    {
        private readonly IMvxBindingDescriptionParser _parser;
        private readonly IMvxTargetBindingFactoryRegistry _targetFactories;

        public MvxFromTextBinder(IMvxBindingDescriptionParser parser, IMvxTargetBindingFactoryRegistry targetFactories)
        {
            _parser = parser;
            _targetFactories = targetFactories;
        }

        public IList<IMvxUpdateableBinding> Bind(object source, object target, string bindingText)
        {
            // Parse's result goes straight into the loop with no null check, so a parser that
            // returns null for bad text makes this stub throw; MvvmCross returns an empty set of
            // bindings when parsing gives null.
            return Bind(source, target, _parser.Parse(bindingText));
        }

        public IList<IMvxUpdateableBinding> Bind(object source, object target, IEnumerable<MvxBindingDescription> descriptions)
        {
            var bindings = new List<IMvxUpdateableBinding>();
            foreach (var description in descriptions)
            {
                var binding = BindSingle(source, target, description);
                if (binding != null)
                {
                    bindings.Add(binding);
                }
            }

            return bindings;
        }

        public IMvxUpdateableBinding BindSingle(object source, object target, MvxBindingDescription description)
        {
            var targetBinding = _targetFactories.CreateBinding(target, description.TargetName);
            // When the target has no binding for the name, this stub logs, returns null, and Bind
            // leaves it out of its list; MvvmCross still builds the full binding, over a null
            // target binding that does nothing.
            if (targetBinding == null)
            {
                MvxBindingTrace.Warning("'{0}': {1} has no binding, property or event named {2}", description, target?.GetType().Name ?? "null", description.TargetName);
                return null;
            }

            MvxFullBinding binding;
            try
            {
                binding = new MvxFullBinding(description, targetBinding);
            }
            catch (FormatException ex)
            {
                MvxBindingTrace.Error("'{0}': {1}", description, ex.Message);
                targetBinding.Dispose();
                return null;
            }

            binding.DataContext = source;
            return binding;
        }
    }
}
