// Stand-in for Android.Runtime (Mono.Android, no Android workload here): the binding attributes and the resource id table the generated Resource class asks to update.
namespace Android.Runtime;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
public sealed class GeneratedEnumAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
    public bool AllMembers { get; set; }

    public bool Conditional { get; set; }
}

public static class ResourceIdManager
{
    /// <summary>On Android, fills the library resource ids at start; here the ids are the ones compiled in.</summary>
    public static void UpdateIdValues()
    {
    }
}
