// Stand-in for Android.OS.IParcelable and IBinder (Mono.Android, no Android workload here): a value an intent can carry to another app, and a window token.
namespace Android.OS;

public interface IParcelable
{
}

public interface IBinder
{
}
