// Stand-in for MvvmCross 5 (MvvmCross.Binding.Extensions): the type and reflection helpers of the
// binding (value fitting, lookup order, bindable properties, event handlers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxBindingTypeExtensions
    {
        /// <summary>
        /// Fits <paramref name="value"/> to <paramref name="type"/>: null becomes the type's default,
        /// enums come from names or numbers, strings from ToString, other IConvertible values convert
        /// (invariant culture). A value that fits, or that cannot be converted, is returned as it is.
        /// </summary>
        public static object MakeSafeValue(this Type type, object value)
        {
            if (type == typeof(object) || type == null)
            {
                return value;
            }

            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (underlying == typeof(string))
                {
                    return value.ToString();
                }

                if (underlying.IsEnum)
                {
                    return value is string text ? Enum.Parse(underlying, text, true) : Enum.ToObject(underlying, value);
                }

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                {
                    return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                MvxBindingTrace.Trace("Cannot make a {0} of '{1}': {2}", type.Name, value, ex.Message);
            }

            return value;
        }

        /// <summary>The type, its base types, then its interfaces: the order in which registrations are looked up.</summary>
        public static IEnumerable<Type> SelfBaseTypesAndInterfaces(this Type type)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                yield return current;
            }

            foreach (var implemented in type.GetInterfaces())
            {
                yield return implemented;
            }
        }

        /// <summary>The public instance property of that name (not an indexer); the most derived one when a `new` property hides another.</summary>
        public static PropertyInfo FindBindableProperty(this Type type, string name)
        {
            foreach (var candidate in type.SelfBaseTypesAndInterfaces())
            {
                var property = candidate
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                if (property != null)
                {
                    return property;
                }
            }

            return null;
        }

        /// <summary>A handler of the event's delegate type that ignores its arguments and runs <paramref name="action"/>.</summary>
        public static Delegate CreateHandler(this EventInfo eventInfo, Action action)
        {
            var invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Invoke(Expression.Constant(action));
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Block(body, Expression.Default(invoke.ReturnType));
            }

            return Expression.Lambda(eventInfo.EventHandlerType, body, parameters).Compile();
        }
    }
}
