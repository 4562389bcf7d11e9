// Stand-in for MvvmCross 5 (MvvmCross.Binding): the directions in which a binding moves values.
namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        /// <summary>The target binding's own <c>DefaultMode</c>.</summary>
        Default,

        /// <summary>Source to target, and target changes back to the source.</summary>
        TwoWay,

        /// <summary>Source to target, again on every source change.</summary>
        OneWay,

        /// <summary>Source to target once per data context.</summary>
        OneTime,

        /// <summary>Only target changes, back to the source.</summary>
        OneWayToSource
    }
}
