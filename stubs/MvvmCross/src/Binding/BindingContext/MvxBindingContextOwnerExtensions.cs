// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): the binding extensions of a
// binding context owner (this.CreateBindingSet, this.CreateBinding, this.DelayBind, ClearAllBindings).
using System;

namespace MvvmCross.Binding.BindingContext
{
    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>Starts a set of fluent bindings of the owner's views to a <typeparamref name="TSource"/> data context.</summary>
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner)
            where TOwner : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
        }

        /// <summary>Starts one fluent binding of <paramref name="target"/>, with string source paths; Apply() binds it.</summary>
        public static MvxFluentBindingDescription<TTarget, object> CreateBinding<TTarget>(this IMvxBindingContextOwner owner, TTarget target)
            where TTarget : class
        {
            return new MvxFluentBindingDescription<TTarget, object>(owner, target);
        }

        public static void DelayBind(this IMvxBindingContextOwner owner, Action action)
        {
            owner.BindingContext.DelayBind(action);
        }

        public static void ClearAllBindings(this IMvxBindingContextOwner owner)
        {
            owner.BindingContext?.ClearAllBindings();
        }
    }
}
