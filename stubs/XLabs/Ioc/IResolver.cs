// Stand-in for XLabs.Ioc (not served here): hands out the registered implementation of a type.
namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }
}
