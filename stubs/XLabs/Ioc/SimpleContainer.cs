// Stand-in for XLabs.Ioc (not served here): a dictionary of factories by type; the latest registration of a type wins.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public class SimpleContainer : IDependencyContainer, IResolver
    {
        readonly Dictionary<Type, Func<IResolver, object>> services = new Dictionary<Type, Func<IResolver, object>>();

        public IResolver GetResolver() => this;

        public IDependencyContainer Register<T>(T instance) where T : class => Add(typeof(T), r => instance);

        public IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T, new() => Add(typeof(T), r => new TImpl());

        public IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class => Add(typeof(T), r => func(r));

        public T Resolve<T>() where T : class
        {
            Func<IResolver, object> factory;
            lock (services)
                if (!services.TryGetValue(typeof(T), out factory))
                    return null;
            return (T)factory(this);
        }

        IDependencyContainer Add(Type type, Func<IResolver, object> factory)
        {
            lock (services)
                services[type] = factory;
            return this;
        }
    }
}
