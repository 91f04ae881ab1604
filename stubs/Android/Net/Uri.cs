// Stand-in for Android.Net.Uri (no Android workload here): the URL of a web request, as its string.
namespace Android.Net;

public sealed class Uri
{
    readonly string uriString;

    Uri(string uriString)
    {
        this.uriString = uriString;
    }

    public static Uri Parse(string uriString) => new(uriString);

    public override string ToString() => uriString;
}
