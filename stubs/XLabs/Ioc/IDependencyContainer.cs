// Stand-in for XLabs.Ioc (not served here): a container that takes registrations and gives a resolver.
using System;

namespace XLabs.Ioc
{
    public interface IDependencyContainer
    {
        IResolver GetResolver();
        IDependencyContainer Register<T>(T instance) where T : class;
        IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T, new();
        IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class;
    }
}
