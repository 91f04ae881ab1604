// Stand-in for XLabs.Ioc (not served here): the app-wide resolver the platform head sets once.
using System;

namespace XLabs.Ioc
{
    public static class Resolver
    {
        static IResolver instance;

        public static bool IsSet => instance != null;

        public static void SetResolver(IResolver resolver)
        {
            instance = resolver;
        }

        /// <summary>The registered implementation of T, or null when none is registered.</summary>
        public static T Resolve<T>() where T : class
        {
            if (instance == null)
                throw new InvalidOperationException("Resolver not set: call Resolver.SetResolver first.");
            return instance.Resolve<T>();
        }
    }
}
