// Stand-in for CommunityToolkit.Maui (not served here): ToObservableCollection, as the app calls it.
using System.Collections.ObjectModel;

namespace CommunityToolkit.Maui.Core.Extensions;

public static class ObservableCollectionExtensions
{
    public static ObservableCollection<TSource> ToObservableCollection<TSource>(this IEnumerable<TSource> source)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new ObservableCollection<TSource>(source);
    }
}
