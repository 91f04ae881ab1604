using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.6.146.9529")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>The version as assigned to the AssemblyFileVersionAttribute.</summary>
    internal const string AssemblyFileVersion = "21.1.7.54329";
    /// <summary>The full hash of the current commit.</summary>
    internal const string GitCommitId = "d439c7f61ccca532018d2ed5818a318a2fc69459";
    /// <summary>The date of the current commit.</summary>
    internal static readonly DateTime GitCommitDate = new DateTime(638688565450000000L, DateTimeKind.Utc);
    /// <summary>Whether this build is a public release.</summary>
    internal const bool IsPublicRelease = true;
    /// <summary>Whether the version is a prerelease.</summary>
    internal const bool IsPrerelease = false;

    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyInformationalVersion = "21.1.7+d439c7f61c";
    internal const string AssemblyName = "System.IO.Abstractions";
    internal const string AssemblyTitle = "System.IO.Abstractions";
    internal const string AssemblyVersion = "21.0.0.0";
    internal const string PublicKey = "00240000048000009400000006020000002400005253413100040000010001001160c7a0f907c400c5392975b66d2f3752fb82625d5674d386b83896d4d4ae8d0ef8319ef391fbb3466de0058ad2f361b8f5cb8a32ecb4e908bece5c519387552cedd2ca0250e36b59c6d6dc3dc260ca73a7e27c3add4ae22d5abaa562225d7ba34d427e8f3f52928a46a674deb0208eca7d379aa22712355b91a55a5ce521d2";
    internal const string PublicKeyToken = "96bf224d23c43e59";
    internal const string RootNamespace = "System.IO.Abstractions";
}
