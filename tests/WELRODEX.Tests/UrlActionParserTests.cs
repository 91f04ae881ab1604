/*
 * Checks how UrlActionParser splits a link into protocol, action, clean URL and parameters, and
 * how GetParameterValue decodes a value. Quotes are escaped only while UseXamarinFormsInterface is
 * off.
 */
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Utilities;
using Xunit;
using static WELRODEX.Tests.ContentDatabase;

namespace WELRODEX.Tests;

// The app's links (welrodex://action?key=value) are taken apart by UrlActionParser before any page opens.
[Collection(ContentDatabaseCollection.Name)]
public sealed class UrlActionParserTests
{
	[Fact]
	public void AnActionUrlGivesItsProtocolActionAndParameters()
	{
		// The repeated id keeps its last value, "flag" with no '=' gets "", and "a=b=c" splits at
		// its first '='.
		var url = new UrlActionParser("welrodex://openLink?id=1&flag&id=2&a=b=c");
		Assert.Equal(("welrodex", "openLink", "welrodex://openLink"), (url.Protocol, url.Action, url.CleanUrl));
		Assert.Equal(new Dictionary<string, string> { ["id"] = "2", ["flag"] = "", ["a"] = "b=c" }, url.Parameters);
		Assert.True(url.HasParameterValues);
		Assert.Equal("09:30", new UrlActionParser("app://AddReminder?At=09:30").Parameters["At"]);
		Assert.False(new UrlActionParser("app://DismissPopUp?").HasParameterValues);

		// With no "//", the text before ':' is the protocol and the rest is the action.
		var plain = new UrlActionParser("mailto:help@example.org");
		Assert.Equal(("mailto", "help@example.org"), (plain.Protocol, plain.Action));
		Assert.Empty(plain.Parameters);
		Assert.Equal(string.Empty, new UrlActionParser("nothing").CleanUrl);

		// Assert.Throws requires the base Exception type exactly, not a subclass.
		Assert.Throws<Exception>(() => new UrlActionParser(""));
		Assert.Throws<Exception>(() => new UrlActionParser(null));
	}

	[Fact]
	public void AParameterValueIsDecodedAndItsQuotesEscapedForTheWebViewInterfaceOnly()
	{
		using var db = new ContentDatabase();
		var url = new UrlActionParser("welrodex://search?text=it%27s+%22new%22&empty=");
		// %27 and + are decoded, then both kinds of quote are backslash-escaped.
		Assert.Equal("it\\'s \\\"new\\\"", url.GetParameterValue("text"));
		Assert.Equal("none", url.GetParameterValue("missing", "none"));
		Assert.Null(url.GetParameterValue("missing"));
		Assert.Equal("", url.GetParameterValue("empty", "none"));

		Setting(DefaultDataAccess.Instance, "UseXamarinFormsInterface", "True");
		// The cache is reset so that the new setting is read; otherwise the escaped value would
		// come back again.
		ApplicationSettingLib.ResetCache();
		Assert.Equal("it's \"new\"", url.GetParameterValue("text"));
	}
}
