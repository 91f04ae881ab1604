// Stand-in for Android.Views.View (no Android workload here): the base of the Android views used.
namespace Android.Views;

public class View
{
}
