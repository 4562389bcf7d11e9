using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// Default activator: creates concrete types through their parameterless constructor. Apps
    /// override both methods to resolve through their own container.
    /// </summary>
    public class MELVOTRAActivator : IXSUActivator
    {
        public virtual bool CanResolve<T>()
        {
            var type = typeof(T);
            return !type.IsAbstract && !type.IsInterface && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null);
        }

        public virtual T Resolve<T>()
        {
            if (!CanResolve<T>())
            {
                throw new InvalidOperationException("Cannot create " + typeof(T).FullName);
            }

            return Activator.CreateInstance<T>();
        }
    }
}
