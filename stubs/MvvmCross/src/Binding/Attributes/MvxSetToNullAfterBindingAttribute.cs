// Stand-in for MvvmCross 5 (MvvmCross.Binding.Attributes): marks a target property that is set to
// null when the binding to it is disposed (so that a view lets go of its items source).
using System;

namespace MvvmCross.Binding.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}
