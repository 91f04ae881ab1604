// Stand-in for Android.Views.ViewGroup (no Android workload here): a view holding child views.
namespace Android.Views;

public class ViewGroup : View
{
    readonly List<View> children = new();

    public int ChildCount => children.Count;

    public View GetChildAt(int index) => children[index];

    public void AddView(View child) => children.Add(child);
}
