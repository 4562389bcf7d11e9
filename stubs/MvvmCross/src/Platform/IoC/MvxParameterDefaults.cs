// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): the value an optional parameter takes when
// nothing is supplied for it.
using System;
using System.Reflection;

namespace MvvmCross.Platform.IoC
{
    internal static class MvxParameterDefaults
    {
        /// <summary>The declared default value of <paramref name="parameter"/>, typed as the parameter.</summary>
        public static object DefaultArgument(ParameterInfo parameter)
        {
            var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
            var value = parameter.DefaultValue;
            if (value == null || value == DBNull.Value || value == Missing.Value)
            {
                return DefaultOf(parameter.ParameterType);
            }

            if (type.IsEnum && !type.IsInstanceOfType(value))
            {
                return Enum.ToObject(type, value);
            }

            return value;
        }

        public static object DefaultOf(Type type)
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }
    }
}
