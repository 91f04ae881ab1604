using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The map and the reminders of the sample content's "Places" category, as a new user opens them from the main interface.
[Collection(PhoneDroidCollection.Name)]
public sealed class MapJobTests
{
	const string Places = "talraFen://FetchCategoryContent?CategoryId=00000023-0000-0000-0000-0000000000c1";

	[Fact]
	public void TheClinicMapShowsItsPinsListsFiltersAndOpensALocation()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		// The pharmacy has an address and no coordinates: its pin goes where the phone's geocoder finds the address.
		Knows(phone, "200 Oak Ave, Arlington, VA", 38.88, -77.1);
		phone.Link(Places);
		phone.Settle();
		phone.Link("link://00000023-0000-0000-0000-0000000000b1");
		var map = phone.WaitFor("<pin Corner Pharmacy");
		Assert.Contains("<map at 38.9,-77.03", map);
		Assert.Contains("<pin Harbor Clinic at 38.8,-77.05>", map);
		Assert.Contains("<pin Corner Pharmacy at 38.88,-77.1>", map);

		var requests = PhoneHost.Requests.Count;
		phone.Tap("Corner Pharmacy");
		phone.WaitFor("** Corner Pharmacy");
		phone.Tap("View in Maps");
		Assert.Contains("view geo:0,0?q=200+Oak+Ave%2C+Arlington%2C+VA", PhoneHost.Requests.Skip(requests));

		phone.Tap("List");
		phone.Tap("Filter");
		phone.WaitFor("-- popup MapLocationTypeSelectionPage");
		phone.Tap("Pharmacies");
		phone.Tap("Close");
		var list = phone.Settle();
		Assert.Contains("Harbor Clinic", list);
		Assert.DoesNotContain("Corner Pharmacy", list);

		phone.Tap("Harbor Clinic");
		Assert.Contains("map/harbor.html", phone.WaitFor("== MapLocationSimpleDetailsPage: Harbor Clinic"));
	}

	// A map shown split: its pins above and its list below; a location tapped in the list moves the map to that location's region.
	[Fact]
	public void ASplitMapMovesToTheLocationTappedInItsList()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link(Places);
		phone.Settle();
		phone.Link("link://00000023-0000-0000-0000-0000000000b3");
		var map = phone.WaitFor("== MapSplitPage: Walk-in clinics");
		Assert.Contains("<pin Hilltop Walk-in at 38.95,-77.08>", phone.WaitFor("<pin Riverside Walk-in at 38.86,-77.02>"));
		Assert.Contains("<map at 38.85,-77", map);

		phone.Tap("Hilltop Walk-in");
		Assert.Contains("<map at 38.95,-77.08 0.018° high>", phone.Settle());
	}

	// A new user adds a reminder: the calendar app saves the event (as the user taps Save there), and the reminder is listed, edited and deleted.
	[Fact]
	public void AReminderAddedThroughTheCalendarIsListedEditedAndDeleted()
	{
		using var app = new LegacyApp().Install();
		var scripts = new ConcurrentQueue<string>();
		PhoneHost.Output = line => { if (line.Contains("{refreshCalendar(")) scripts.Enqueue(line); };
		var phone = app.Phone;
		phone.Link(Places);
		phone.Settle();
		phone.Link("link://00000023-0000-0000-0000-0000000000b2");
		Assert.Contains("[toolbar Add]", phone.WaitFor("== RemindersPage: Reminders"));
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Add");
		Assert.Contains(PhoneHost.Requests.Skip(requests), r => r.StartsWith("insert (vnd.android.cursor.item/event)") && r.Contains("title=WELRODEX Reminder"));
		var added = Listed(phone, scripts);
		Assert.Contains("'title' : 'WELRODEX Reminder'", added);

		// Editing saves a new event in the calendar app; the app keeps it as the reminder and drops the old one.
		var edit = Href(added);
		phone.Link(edit);
		var edited = Listed(phone, scripts);
		Assert.Contains("'title' : 'WELRODEX Reminder'", edited);
		Assert.NotEqual(edit, Href(edited));

		phone.Link(Href(edited).Replace("EditReminder", "DeleteReminder"));
		Assert.Contains("{refreshCalendar([]);}", Listed(phone, scripts));
	}

	// A reminder list: its page's Create, with the date and time entered, puts the list's items as repeating events into a
	// calendar titled after the list, which then lists them; Clear All deletes that calendar.
	[Fact]
	public void AReminderListFillsACalendarOfItsOwnAndIsCleared()
	{
		using var app = new LegacyApp().Install();
		var scripts = new ConcurrentQueue<string>();
		PhoneHost.Output = line => { if (line.StartsWith("[js]")) scripts.Enqueue(line); };
		var phone = app.Phone;
		phone.Link("app://LoadPnPReminderList");
		var create = Regex.Match(File.ReadAllText(SettingsFramePage(phone, scripts)), "targetHref=\"([^\"]+)\"").Groups[1].Value;
		Assert.Equal("eDivo://CreateAndShowReminderList?ReminderListId=f71fc667-919c-4971-af81-00a7b9adca5a&TimeStamp=x", create);
		phone.Link("eDivo://CreateAndShowReminderList?ReminderListId=" + Guid.Empty + "&TimeStamp=1");
		Assert.Contains("raiseApplicationErrorOnClient('The requested content was not found.')", Listed(phone, scripts));

		var start = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(2).AddHours(9), TimeSpan.Zero);
		phone.Link(create.Replace("TimeStamp=x", "TimeStamp=" + start.ToUnixTimeMilliseconds()));
		var list = File.ReadAllText(SettingsFramePage(phone, scripts));
		Assert.Contains("targetHref=\"app://DeleteReminderList?ReminderListTitle=Prenatal Care\"", list);
		Assert.Contains("'title' : 'Prenatal checkup'", list);
		Assert.Contains("'title' : 'Take vitamins'", list);
		using (var calendar = new SQLite.SQLiteConnection(Path.Combine(app.DataFolder, "data", "calendar.db")))
		{
			var rules = calendar.QueryScalars<string>("SELECT rrule FROM Events JOIN Calendars ON calendar_id = Calendars._id WHERE calendar_displayName = 'Prenatal Care' ORDER BY title");
			var until = start.UtcDateTime.AddDays(85).ToString("yyyyMMdd");
			Assert.Equal(["FREQ=WEEKLY;INTERVAL=4;UNTIL=" + until, "FREQ=DAILY;INTERVAL=1;UNTIL=" + until], rules);
		}

		phone.Link("app://DeleteReminderList?ReminderListTitle=Prenatal%20Care");
		Assert.EndsWith("{refreshCalendar([]);}", Listed(phone, scripts));
		using (var calendar = new SQLite.SQLiteConnection(Path.Combine(app.DataFolder, "data", "calendar.db")))
			Assert.Equal(0, calendar.ExecuteScalar<int>("SELECT COUNT(*) FROM Calendars WHERE calendar_displayName = 'Prenatal Care'"));
	}

	static string SettingsFramePage(PhoneHost phone, ConcurrentQueue<string> scripts)
	{
		phone.Settle();
		return Regex.Match(scripts.Last(l => l.Contains("showExternalPageOnSettingsFrame(")), @"showExternalPageOnSettingsFrame\('([^']+)'").Groups[1].Value;
	}

	static string Listed(PhoneHost phone, ConcurrentQueue<string> scripts)
	{
		phone.Settle();
		return scripts.Last();
	}

	static string Href(string list) => list.Split("'editHref' : '")[1].Split('\'')[0];

	static void Knows(PhoneHost phone, string address, double latitude, double longitude)
	{
		var maps = phone.Assembly("Xamarin.Forms.Maps");
		var addresses = maps.GetType("Xamarin.Forms.Maps.Geocoder")!.GetField("Addresses")!.GetValue(null)!;
		addresses.GetType().GetMethod("TryAdd")!.Invoke(addresses, [address, Activator.CreateInstance(maps.GetType("Xamarin.Forms.Maps.Position")!, latitude, longitude)]);
	}
}
