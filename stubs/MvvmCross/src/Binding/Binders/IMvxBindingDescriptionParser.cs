// Stand-in for MvvmCross 5 (MvvmCross.Binding.Binders): the parser of MvxBind text.
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.Binders
{
    public interface IMvxBindingDescriptionParser
    {
        /// <summary>The descriptions of the text's bindings; a malformed one is traced and left out.</summary>
        IList<MvxBindingDescription> Parse(string text);
    }
}
