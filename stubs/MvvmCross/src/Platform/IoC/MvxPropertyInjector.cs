// Stand-in for MvvmCross 5 (MvvmCross.Platform.IoC): MvxPropertyInjector, which fills an object's
// interface properties from the container.
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform.IoC
{
    public class MvxPropertyInjector
    {
        /// <summary>
        /// Sets every public writable interface-typed property of <paramref name="target"/> that is
        /// still null and whose type the container can resolve.
        /// </summary>
        public virtual void Inject(object target)
        {
            if (target == null)
            {
                return;
            }

            var properties = target.GetType()
                                   .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                   .Where(p => p.PropertyType.IsInterface && p.CanRead && p.CanWrite && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0);
            foreach (var property in properties)
            {
                if (property.GetValue(target) == null && Mvx.TryResolve(property.PropertyType, out var value))
                {
                    property.SetValue(target, value);
                }
            }
        }
    }
}
