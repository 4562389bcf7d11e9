// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): MvxFluentBindingDescriptionSet, the
// set that `this.CreateBindingSet<TOwner, TSource>()` starts.
using System.Collections.Generic;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// Collects fluent bindings of views to the owner's data context; <see cref="Apply"/> binds those
    /// not yet applied and registers them in the owner's binding context.
    /// </summary>
    public class MvxFluentBindingDescriptionSet<TOwner, TSource>
        where TOwner : class, IMvxBindingContextOwner
    {
        private readonly TOwner _owner;
        private readonly List<MvxBaseFluentBindingDescription> _descriptions = new List<MvxBaseFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwner owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target)
            where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(_owner, target);
            _descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            foreach (var description in _descriptions)
            {
                description.Apply();
            }

            _descriptions.Clear();
        }
    }
}
