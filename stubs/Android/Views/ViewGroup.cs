// Stand-in for Android.Views.ViewGroup (no Android workload here): a view holding child views, with the layout parameters children are added with.
using Android.Content;

namespace Android.Views;

/// <summary>
/// AddView with layout parameters drops them, where Android sets them on the child, and AddView
/// does not throw for a child that already has a parent, as Android does.
/// </summary>
public class ViewGroup : View
{
    readonly List<View> children = new();

    public ViewGroup()
    {
    }

    public ViewGroup(Context context)
        : base(context)
    {
    }

    public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

    public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

    public int ChildCount => children.Count;

    public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

    public void AddView(View child)
    {
        children.Add(child);
        child.Parent = this;
        OnViewAdded(child);
        ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
    }

    public void AddView(View child, LayoutParams @params) => AddView(child);

    public void RemoveView(View view)
    {
        if (!children.Remove(view))
            return;
        view.Parent = null;
        ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, view));
    }

    public virtual void OnViewAdded(View child)
    {
    }

    public override View FindViewById(int id) => base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

    protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
    {
    }

    public class LayoutParams : Java.Lang.Object
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;

        public LayoutParams(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    public class ChildViewAddedEventArgs : EventArgs
    {
        public ChildViewAddedEventArgs(View parent, View child)
        {
            Parent = parent;
            Child = child;
        }

        public View Parent { get; }

        public View Child { get; }
    }

    public class ChildViewRemovedEventArgs : ChildViewAddedEventArgs
    {
        public ChildViewRemovedEventArgs(View parent, View child)
            : base(parent, child)
        {
        }
    }
}
