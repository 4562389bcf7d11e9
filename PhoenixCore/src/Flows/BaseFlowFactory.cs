using System;
using System.Collections.Generic;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Flow registry keyed by flow id and by flow interface. Every resolve constructs a new worker
    /// through the IoC container (constructor injection), so workers never share state. Safe to
    /// use from any thread.
    /// </summary>
    public partial class BaseFlowFactory : IFlowFactory
    {
        private readonly object _gate = new object();
        private readonly Dictionary<string, Type> _workerTypesById = new Dictionary<string, Type>(StringComparer.Ordinal);
        private readonly Dictionary<Type, string> _idsByInterface = new Dictionary<Type, string>();

        public void RegisterFlowWorker<TInterface, TFlowWorker>(string flowWorkerId)
            where TInterface : class
            where TFlowWorker : class, TInterface
        {
            if (string.IsNullOrEmpty(flowWorkerId))
            {
                throw new ArgumentException("A flow worker needs an id", nameof(flowWorkerId));
            }
            if (typeof(TFlowWorker).IsAbstract)
            {
                throw new ArgumentException(typeof(TFlowWorker).FullName + " is abstract and cannot serve a flow");
            }

            lock (_gate)
            {
                _workerTypesById[flowWorkerId] = typeof(TFlowWorker);
                _idsByInterface[typeof(TInterface)] = flowWorkerId;
            }

            // The apps also take a worker straight from the container (Mvx.Resolve<IPromptFlowWorker>()):
            // there it is a new one of the type registered here last.
            if (!Mvx.CanResolve<TInterface>())
            {
                Mvx.RegisterType<TInterface>(() => ResolveFlowWorker<TInterface>());
            }
        }

        /// <summary>
        /// An interface that was never registered here is taken from the IoC container when it
        /// can resolve it; otherwise resolving throws.
        /// </summary>
        public T ResolveFlowWorker<T>() where T : class
        {
            string flowWorkerId;
            Type workerType = null;

            lock (_gate)
            {
                if (_idsByInterface.TryGetValue(typeof(T), out flowWorkerId))
                {
                    _workerTypesById.TryGetValue(flowWorkerId, out workerType);
                }
            }

            if (workerType == null)
            {
                T registered;
                if (Mvx.TryResolve<T>(out registered))
                {
                    return registered;
                }
                throw new InvalidOperationException("No flow worker is registered for " + typeof(T).FullName);
            }

            return (T)Construct(workerType);
        }

        public IFlowWorker ResolveFlowWorker(string flowWorkerId)
        {
            Type workerType = null;

            if (!string.IsNullOrEmpty(flowWorkerId))
            {
                lock (_gate)
                {
                    _workerTypesById.TryGetValue(flowWorkerId, out workerType);
                }
            }

            if (workerType == null)
            {
                throw new InvalidOperationException("No flow worker is registered under the id \"" + flowWorkerId + "\"");
            }

            var worker = Construct(workerType) as IFlowWorker;
            if (worker == null)
            {
                throw new InvalidOperationException(workerType.FullName + " is not a flow worker");
            }
            return worker;
        }

        /// <summary>
        /// Construction runs outside the lock, because a worker's constructor may itself resolve
        /// the factory.
        /// </summary>
        protected virtual object Construct(Type workerType)
        {
            return Mvx.IocConstruct(workerType);
        }
    }
}
