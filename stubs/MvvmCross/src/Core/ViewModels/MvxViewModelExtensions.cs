// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the by-name calls of Init/ReloadState methods
// with bundle values.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MvvmCross.Core.Platform;

namespace MvvmCross.Core.ViewModels
{
    public static class MvxViewModelExtensions
    {
        /// <summary>
        /// Calls every public instance method named <paramref name="methodName"/>, base classes first.
        /// A method taking one IMvxBundle gets the bundle; one taking a single parameter object gets
        /// that object filled from the bundle; any other gets its parameters read by name.
        /// </summary>
        public static void CallBundleMethods(this IMvxViewModel viewModel, string methodName, IMvxBundle bundle)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            bundle = bundle ?? new MvxBundle();
            // Ordering base classes first, then by parameter count, happens only in this stub.
            // MvvmCross calls the matching methods in the order reflection returns them.
            var methods = viewModel.GetType()
                                   .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                                   .Where(m => m.Name == methodName && !m.IsAbstract && !m.ContainsGenericParameters)
                                   .Where(m => m.GetParameters().All(p => !p.ParameterType.IsByRef))
                                   .OrderBy(m => InheritanceDepth(m.DeclaringType))
                                   .ThenBy(m => m.GetParameters().Length)
                                   .ToList();
            foreach (var method in methods)
            {
                CallBundleMethod(viewModel, method, bundle);
            }
        }

        private static void CallBundleMethod(IMvxViewModel viewModel, MethodInfo method, IMvxBundle bundle)
        {
            var parameters = method.GetParameters();
            object[] arguments;
            if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(MvxBundle)))
            {
                arguments = new object[] { bundle };
            }
            else if (parameters.Length == 1 && IsParameterObjectType(parameters[0].ParameterType))
            {
                arguments = new[] { bundle.Read(parameters[0].ParameterType) };
            }
            else
            {
                arguments = bundle.Data.CreateArgumentList(parameters, viewModel.GetType().Name + "." + method.Name).ToArray();
            }

            try
            {
                method.Invoke(viewModel, arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Unwrapping happens only in this stub. In MvvmCross the method's exception
                // reaches the caller inside a TargetInvocationException.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static bool IsParameterObjectType(Type type)
        {
            return type.IsClass
                   && type != typeof(string)
                   && type != typeof(object)
                   && !type.IsAbstract
                   && type.GetConstructor(Type.EmptyTypes) != null;
        }

        private static int InheritanceDepth(Type type)
        {
            var depth = 0;
            for (var current = type; current != null; current = current.BaseType)
            {
                depth++;
            }

            return depth;
        }
    }
}
