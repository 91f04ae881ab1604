/*
 * Opens the FMS calculator through the menu and checks the scoring, the cut-score refresh and its
 * cache file, and the limits on each input. OpenCalculator leaves the calculator shown with its
 * update prompt still open, and each test answers that prompt first. The results page, cut history
 * and chart are then read back as rendered text. Device.Online switches the phone's connection and
 * is restored in finally, because the device is shared across the collection.
 */
using Device = Welrodex.Phone.Device;
using Xunit;

namespace Welrodex.Tests;

// The FMS calculator, opened from its menu link (app://LoadFMSCalculator); its formulas come from
// the sample's Assets/CalculationConfigurations, its cuts from the app package and the server's FMSCuts.csv.
[Collection(PhoneCollection.Name)]
public sealed class FmsJobTests
{
	static App OpenCalculator(App app)
	{
		app.Phone.Menu();
		app.Phone.WaitFor("Advancement");
		app.Phone.Tap("Advancement");
		app.Phone.WaitFor("FMS Calculator");
		app.Phone.Tap("FMS Calculator");
		app.Phone.WaitFor("== FmsCalculatorPage");
		// The calculator is usable only after this prompt is answered, which callers do first.
		app.Phone.WaitFor("Recent minimum FMS cut scores are available. [Update] [Cancel]");
		return app;
	}

	/// <summary>
	/// Where the cuts fetched by Update are cached; the file is absent after a failed refresh.
	/// </summary>
	static string CutsCache(App app) => Path.Combine(app.DataFolder, "appdata", "FMSCutsCache.csv");

	[Fact]
	public void TheEnteredValuesAreScoredAndComparedWithTheCutsRefreshedFromTheServer()
	{
		using var app = OpenCalculator(new App().Install());
		app.Phone.Tap("Update");
		app.Phone.WaitFor("Success: Update complete");
		app.Phone.Tap("OK");
		// The refreshed cache holds the server's cycle 268 row, which the history shows later.
		Assert.Contains("268,E5,Active Duty,YN2,0,162.75", File.ReadAllText(CutsCache(app)));

		app.Phone.Pick("Cycle", "272");
		app.Phone.Enter("Performance", "3.50");
		app.Phone.Pick("Years", "1 yr");
		app.Phone.Pick("Months", "6 mos");
		app.Phone.Pick("Education", "Bachelor's Degree");
		app.Phone.Pick("Augmentee", "Yes");
		app.Phone.Tap("Calculate Final Multiple Score");
		var results = app.Phone.WaitFor("== FmsResultsPage");
		Assert.Contains("272 - Sep 2026", results);
		// Each factor and the final score are shown against their maxima.
		Assert.Contains("Service in Paygrade Factor\n3.00/6.00", results);
		Assert.Contains("FINAL MULTIPLE SCORE\n63.00/96.00", results);

		app.Phone.Pick("Branch", "Active Duty");
		app.Phone.Enter("Exam", "YN2");
		// Branch and exam select which cut rows the history lists, newest cycle first, followed by
		// the calculated score.
		var history = app.Phone.WaitFor("Cycle 268 - Sep 2025: 162.75");
		Assert.Contains("Calculated FMS: 63.00\nCycle 256 - Sep 2022: 160.50", history);
		app.Phone.Tap("View Chart");
		var chart = app.Phone.WaitFor("== HistoryGraphPage");
		Assert.Contains("YN2 Active Duty Cut Scores", chart);
		Assert.Contains("<plot Cycle: 256, 260, 264: None, 268; Cut Scores: 160.5, 158.25, 230, 162.75; Calculated Score: 63>", chart);
	}

	[Fact]
	public void AFailedCutsRefreshAndAnOutOfRangeValueAreRefusedAndEachFactorKeepsWithinItsLimits()
	{
		using var app = OpenCalculator(new App().Install());
		// Offline, the refresh fails and shows the failure alert.
		Device.Online = false;
		try
		{
			app.Phone.Tap("Update");
			app.Phone.WaitFor("Failure: An error occurred during the update. Please try again.");
			app.Phone.Tap("OK");
		}
		finally
		{
			Device.Online = true;
		}
		// A failed refresh writes no cache file.
		Assert.False(File.Exists(CutsCache(app)));

		// No popup remains after OK, so the next taps reach the calculator.
		Assert.DoesNotContain("-- popup", app.Phone.Settle());
		app.Phone.Tap("Set Maximum Element Values");
		app.Phone.WaitFor("Set Max Values: Are you sure");
		app.Phone.Tap("Yes");
		app.Phone.Tap("Calculate Final Multiple Score");
		var highest = app.Phone.WaitFor("== FmsResultsPage");
		// Maximum values set the service time to 30 yrs 11 mos and every factor to its top, giving
		// 96.00 of 96.00.
		Assert.Contains("30 yrs 11 mos", highest);
		Assert.Contains("Service in Paygrade Factor\n6.00/6.00", highest);
		Assert.Contains("FINAL MULTIPLE SCORE\n96.00/96.00", highest);
		// Going back from the results brings up the update prompt again, which each return must
		// cancel.
		app.Phone.Back();

		app.Phone.WaitFor("Update Available: Recent minimum FMS cut scores are available.");
		app.Phone.Tap("Cancel");
		app.Phone.Tap("Reset All Parameters");
		app.Phone.WaitFor("Reset Values: Are you sure");
		app.Phone.Tap("Yes");
		app.Phone.Tap("Calculate Final Multiple Score");
		var lowest = app.Phone.WaitFor("== FmsResultsPage");
		Assert.Contains("Performance Mark Average Factor\n0.00/84.00", lowest);
		Assert.Contains("FINAL MULTIPLE SCORE\n0.00/96.00", lowest);
		app.Phone.Back();

		app.Phone.WaitFor("Update Available: Recent minimum FMS cut scores are available.");
		app.Phone.Tap("Cancel");
		app.Phone.WaitFor("== FmsCalculatorPage");
		// 4.5 is above the limit of 4. The field shows the error at once, and Calculate is refused
		// with an alert while the calculator page stays shown.
		app.Phone.Enter("Performance", "4.5");
		app.Phone.WaitFor("Performance Mark Average cannot be greater than 4");
		app.Phone.Tap("Calculate Final Multiple Score");
		var refused = app.Phone.WaitFor("Error: Performance Mark Average cannot be greater than 4.");
		Assert.Contains("== FmsCalculatorPage", refused);
		app.Phone.Tap("OK");
	}
}
