using System;

namespace Welrodex.Settings;

public static class BuildSettings
{
	/// <summary>
	/// An environment variable overrides the built-in URL, and it is read again on each access.
	/// </summary>
	public static string RestUrl => Environment.GetEnvironmentVariable("WELRODEX_REST_URL") ?? "https://www.applocker.example/webservices/applocker.svc";

	public static string RestAppId => "YOUR_REST_APP_ID";
	public static string EmcmsEnvironmentId => "7_0";

	public static string SupportEmail => "apps.support@mail.example";

	/// <summary>
	/// Computed from the local clock on each read.
	/// </summary>
	public static string CopyrightYear => DateTime.Now.Year.ToString();

	public static string NtmpsSupportEmailAddress => "training.support@mail.example";
	public static string NtmpsSupportPhoneNumber => "+18005550100";
}
