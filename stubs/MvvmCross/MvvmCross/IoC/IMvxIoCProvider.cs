// Stands in for MvvmCross: the IoC container contract the app registers into and resolves from.
using System;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;

        bool CanResolve(Type type);

        T Resolve<T>() where T : class;

        object Resolve(Type type);

        bool TryResolve<T>(out T resolved) where T : class;

        T IoCConstruct<T>() where T : class;

        object IoCConstruct(Type type);

        /// <summary>
        /// A new TTo, built by constructor injection, on every resolve.
        /// </summary>
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;

        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;

        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;

        /// <summary>
        /// The factory runs on the first resolve; later resolves share its result.
        /// </summary>
        void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class;

        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        /// <summary>
        /// Built on the first resolve. Registering again drops the instance, so the next resolve
        /// builds a fresh one.
        /// </summary>
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        void LazyConstructAndRegisterSingleton<TInterface, TParameter1, TParameter2, TParameter3>(
            Func<TParameter1, TParameter2, TParameter3, TInterface> constructor)
            where TInterface : class
            where TParameter1 : class
            where TParameter2 : class
            where TParameter3 : class;
    }
}
