// Stands in for MvvmCross: the IoC container, with constructor injection and (lazy) singletons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MvvmCross.IoC
{
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
                return _resolvers.ContainsKey(type);
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            // An unregistered type fails with InvalidOperationException in this stub, whereas
            // MvvmCross throws its MvxIoCResolveException.
            if (!TryGetResolver(type, out var resolver))
                throw new InvalidOperationException($"Failed to resolve type {type.FullName}: nothing is registered for it");

            return resolver();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            if (!TryGetResolver(typeof(T), out var resolver))
            {
                resolved = null;
                return false;
            }

            resolved = (T)resolver();
            return true;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have
        /// a default value).
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue));
            // This failure is also an InvalidOperationException here, where MvvmCross reports
            // construction failures with MvxIoCResolveException.
            if (constructor == null)
                throw new InvalidOperationException($"Failed to construct {type.FullName}: no public constructor has only registered parameter types");

            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            Register(typeof(TFrom), () => IoCConstruct(typeof(TTo)));
        }

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            Register(typeof(TInterface), constructor);
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Register(typeof(TInterface), () => instance);
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            // Unlike Lazy<T>, a failed construction is not remembered: the next resolve tries again.
            TInterface instance = null;
            var constructing = false;
            var gate = new object();
            Register(typeof(TInterface), () =>
            {
                lock (gate)
                {
                    if (instance != null)
                        return instance;
                    if (constructing)
                        throw new InvalidOperationException($"Circular dependency while constructing {typeof(TInterface).FullName}");

                    constructing = true;
                    try
                    {
                        return instance = constructor();
                    }
                    finally
                    {
                        constructing = false;
                    }
                }
            });
        }

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton<TInterface>(IoCConstruct<TType>());
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton<TInterface>(() => IoCConstruct<TType>());
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TParameter1, TParameter2, TParameter3>(
            Func<TParameter1, TParameter2, TParameter3, TInterface> constructor)
            where TInterface : class
            where TParameter1 : class
            where TParameter2 : class
            where TParameter3 : class
        {
            RegisterSingleton(() => constructor(Resolve<TParameter1>(), Resolve<TParameter2>(), Resolve<TParameter3>()));
        }

        /// <summary>
        /// The last registration for a type replaces any earlier one.
        /// </summary>
        private void Register(Type type, Func<object> resolver)
        {
            lock (_lock)
                _resolvers[type] = resolver;
        }

        private bool TryGetResolver(Type type, out Func<object> resolver)
        {
            lock (_lock)
                return _resolvers.TryGetValue(type, out resolver);
        }
    }
}
