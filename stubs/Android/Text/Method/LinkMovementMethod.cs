// Stand-in for Android.Text.Method.LinkMovementMethod (Mono.Android, no Android workload here): makes the links of a text view tappable.
namespace Android.Text.Method;

public interface IMovementMethod
{
}

public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
{
    public static IMovementMethod Instance { get; } = new LinkMovementMethod();
}
