// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): the default target name per view
// type, used by a fluent binding without For(...) (a setup's FillBindingNames fills it).
using System;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingNameRegistry
    {
        void AddOrOverwrite(Type type, string name);

        /// <summary>The name registered for the type, a base type or an interface of it; null when none is.</summary>
        string DefaultFor(Type type);
    }
}
