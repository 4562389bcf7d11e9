using System;
using System.Reflection;

namespace Phoenix.Core
{
    /// <summary>
    /// Marks how a view model copes with a lost connection: with InvalidateOnNoConnection its deck
    /// is closed before the offline screen opens.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class PhxViewModelConnectionAttribute : Attribute
    {
        public bool InvalidateOnNoConnection { get; set; }
    }

    public static class PhxViewModelConnectionAttributeExtensions
    {
        public static PhxViewModelConnectionAttribute GetPhxViewModelConnectionAttribute(this Type viewModelType)
        {
            return viewModelType.GetCustomAttribute<PhxViewModelConnectionAttribute>(true);
        }
    }
}
