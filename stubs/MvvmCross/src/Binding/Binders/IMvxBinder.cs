// Stand-in for MvvmCross 5 (MvvmCross.Binding.Binders): the binder, which binds a target to a
// source by binding descriptions (registered in the IoC container by MvxBindingBuilder).
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.Binders
{
    public interface IMvxBinder
    {
        /// <summary>Binds <paramref name="target"/> by MvxBind text ("Text Title, Converter=Upper; Click OpenCommand").</summary>
        IList<IMvxUpdateableBinding> Bind(object source, object target, string bindingText);

        IList<IMvxUpdateableBinding> Bind(object source, object target, IEnumerable<MvxBindingDescription> descriptions);

        /// <summary>The binding, with <paramref name="source"/> as its data context; null (traced) when the target has nothing of that name.</summary>
        IMvxUpdateableBinding BindSingle(object source, object target, MvxBindingDescription description);
    }
}
