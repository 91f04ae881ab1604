// Stand-in for MAUI's Android view extension GetChildrenOfType (no Android workload here); it takes the handler's PlatformView, an object on net10.0.
using Android.Views;

namespace Microsoft.Maui.Platform;

public static class ViewGroupExtensions
{
    public static IEnumerable<T> GetChildrenOfType<T>(this object platformView) where T : View
    {
        if (platformView is not ViewGroup viewGroup)
        {
            yield break;
        }

        for (var i = 0; i < viewGroup.ChildCount; i++)
        {
            var child = viewGroup.GetChildAt(i);
            if (child is T typedChild)
            {
                yield return typedChild;
            }

            foreach (var descendant in child.GetChildrenOfType<T>())
            {
                yield return descendant;
            }
        }
    }
}
