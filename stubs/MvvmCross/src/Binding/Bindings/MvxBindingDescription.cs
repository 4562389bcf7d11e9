// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings): MvxBindingDescription, what one binding
// binds (parsed from MvxBind text or built by a fluent binding).
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Bindings
{
    public class MvxBindingDescription
    {
        /// <summary>The target's binding name: a registered custom binding, a property or an event.</summary>
        public string TargetName { get; set; }

        /// <summary>The source path ("A.B", "Items[2]", "Map['key']"); empty or "." is the data context itself.</summary>
        public string SourcePath { get; set; }

        public IMvxValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        /// <summary>Given to the target when a step of the path is null or missing, or the conversion fails.</summary>
        public object FallbackValue { get; set; }

        public MvxBindingMode Mode { get; set; }

        public override string ToString()
        {
            return TargetName + " " + (string.IsNullOrEmpty(SourcePath) ? "." : SourcePath)
                + (Converter == null ? string.Empty : ", Converter=" + Converter.GetType().Name)
                + (Mode == MvxBindingMode.Default ? string.Empty : ", Mode=" + Mode);
        }
    }
}
