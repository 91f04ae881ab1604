using iTextSharp.text.pdf;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Device = Welrodex.Phone.Device;
using Xunit;

namespace Welrodex.Tests;

// Digital forms. The form's page answers the app's scripts with app:// links; the phone
// has no JS engine, so the test sends the links the sample form's script sends (values encoded twice).
[Collection(PhoneCollection.Name)]
public sealed class FormJobTests
{
	static App OpenForm(App app)
	{
		app.Phone.Menu();
		app.Phone.WaitFor("Forms");
		app.Phone.Tap("Forms");
		return ShowForm(app);
	}

	static App ShowForm(App app)
	{
		app.Phone.WaitFor("Equipment Inspection");
		app.Phone.Tap("Equipment Inspection");
		// The form counts as shown once a web view with an .html source appears.
		var shown = app.Phone.WaitFor(".html>");
		Assert.Contains("== FormPage", shown);
		// The text after "<web " up to the next ">" is the page file's path, read to check the
		// form's content.
		var page = shown[(shown.IndexOf("<web ") + 5)..shown.IndexOf('>', shown.IndexOf("<web "))];
		Assert.Contains("Inspector name", File.ReadAllText(page));
		return app;
	}

	/// <summary>The form's script: validateForm answers ValidationResults, getFormValues answers SaveFormValues.</summary>
	static void AnswerSave(App app, int scripts, params (string Id, string Type, string Value)[] values)
	{
		// Waits for the app to ask the page to validate, then answers with an empty result list,
		// which lets the save go on.
		WaitForScript(scripts, "validateForm();");
		app.Phone.Link("app://ValidationResults?Results=");
		WaitForScript(scripts, "getFormValues(true, true);");
		// Each value becomes an entry keyed by field ID, holding its type and value, in the shape
		// the form's script sends.
		var json = Newtonsoft.Json.JsonConvert.SerializeObject(values.ToDictionary(v => v.Id, v => new { type = v.Type, value = v.Value }));
		app.Phone.Link("app://SaveFormValues?Values=" + Uri.EscapeDataString(Uri.EscapeDataString(json)));
	}

	[Fact]
	public void AFilledFormWithAPhotoIsSavedAsADraftReopenedPrintedAsAPdfAndDeleted()
	{
		using var app = OpenForm(new App().Install());
		var camera = Path.Combine(app.DataFolder, "camera.jpg");
		// A few bytes stand for the camera's photo; the test compares bytes, not image content.
		File.WriteAllBytes(camera, [0xFF, 0xD8, 0xFF, 0xD9]);
		// Device.NextPhoto is what the next Take Photo returns. It is cleared in finally because
		// the device is shared.
		Device.NextPhoto = camera;
		try
		{
			var scripts = Device.Scripts.Count;
			app.Phone.Link("app://OpenPhotoSelector?PhotoId=EquipmentPhoto&AllowDestroyOption=false");
			app.Phone.WaitFor("Select Photo");
			app.Phone.Tap("Take Photo");
			// The app hands the photo to the page as a data URI followed by the path of its stored
			// copy.
			var setPhoto = WaitForScript(scripts, "setFormPhoto(\"EquipmentPhoto\", 'data:image/jpeg;base64,/9j/2Q==', '");
			// The last quoted argument is the stored copy's path, which must hold the same bytes
			// as the camera file.
			var photo = setPhoto[(setPhoto.LastIndexOf(", '") + 3)..^2];
			Assert.Equal(File.ReadAllBytes(camera), File.ReadAllBytes(photo));

			scripts = Device.Scripts.Count;
			app.Phone.Tap("Save");
			app.Phone.WaitFor("Draft Name");
			app.Phone.Tap("Morning check");
			(string, string, string)[] values = [("InspectorName", "Text", "Ann Smith"), ("Unit", "Text", "2nd Bn"), ("Remarks", "Text", "Hinge 5+ worn"), ("EquipmentPhoto", "Photo", photo)];
			// The photo value is the stored path, so the draft refers to the saved copy.
			AnswerSave(app, scripts, values);
			app.Phone.WaitFor("successfully saved");
			app.Phone.Tap("OK");

			// Closed, the form leaves the menu it was opened from.
			app.Phone.Tap("Close");
			app.Phone.WaitFor("== FlyoutPageMenu");
			// The form list is shown again, and opening the form lists the saved draft in its
			// menu.
			ShowForm(app);
			app.Phone.Menu();
			app.Phone.WaitFor("Morning check");
			scripts = Device.Scripts.Count;
			app.Phone.Tap("Morning check");
			// Opening the draft sends its saved values and photo back into the page.
			Assert.Contains("\"Value\":\"Hinge 5+ worn\"", WaitForScript(scripts, "setFormValues("));
			Assert.EndsWith($"'{photo}')", WaitForScript(scripts, "setFormPhoto('EquipmentPhoto', 'data:image/jpeg;base64,/9j/2Q=="));

			scripts = Device.Scripts.Count;
			app.Phone.WaitFor("== FormPage");
			app.Phone.Tap("Print");
			// Print asks the page for validation and values, just as Save does.
			AnswerSave(app, scripts, values);
			app.Phone.WaitFor("do not transmit PII");
			var requests = Device.Requests.Count;
			app.Phone.Tap("Export");
			// The export reaches the device as an "open file" request; the path runs up to the
			// last " (" before the title.
			var open = WaitFor(() => Device.Requests.Skip(requests).FirstOrDefault(r => r.StartsWith("open file ")));
			var pdf = new PdfReader(open["open file ".Length..open.LastIndexOf(" (")]);
			Assert.Equal("Ann Smith", pdf.AcroFields.GetField("InspectorName"));
			Assert.Equal("Hinge 5+ worn", pdf.AcroFields.GetField("Remarks"));

			app.Phone.Menu();
			app.Phone.WaitFor("Morning check");
			// Tapping the draft's image shows its Delete action.
			app.Phone.Tap("image in Morning check");
			app.Phone.WaitFor("[Delete]");
			app.Phone.Tap("Delete");
			app.Phone.WaitFor("delete this draft?");
			app.Phone.Tap("Delete");
			app.Phone.WaitFor("No drafts have been saved for this form.");
			// Deleting the draft leaves no form instance in the global database.
			Assert.Empty(Instances(app));
		}
		finally
		{
			Device.NextPhoto = null;
		}
	}

	[Fact]
	public void AnEmptyRequiredFieldIsReportedSaveAsksAgainAndAPrintedUnsavedFormKeepsNoDraft()
	{
		using var app = OpenForm(new App().Install());
		var scripts = Device.Scripts.Count;
		app.Phone.Tap("Save");
		app.Phone.WaitFor("Draft Name");
		app.Phone.Tap("Noon check");
		WaitForScript(scripts, "validateForm();");
		// One validation message, escaped twice like the saved values, makes the app refuse the
		// save.
		app.Phone.Link("app://ValidationResults?Results=" + Uri.EscapeDataString(Uri.EscapeDataString("Inspector name is required")));
		app.Phone.WaitFor("Please fix these errors before continuing: Inspector name is required");
		app.Phone.Tap("OK");
		// The save was refused before any values were asked for, so no draft is stored.
		Assert.Empty(Instances(app));

		app.Phone.Tap("Save");
		app.Phone.WaitFor("Draft Name");
		// Cancelling the name prompt saves nothing.
		app.Phone.Tap("Cancel");

		scripts = Device.Scripts.Count;
		app.Phone.Link("printform://");
		AnswerSave(app, scripts, ("InspectorName", "Text", "Ann Smith"));
		app.Phone.WaitFor("do not transmit PII");
		var requests = Device.Requests.Count;
		app.Phone.Tap("Export");
		// The preview PDF carries the name chosen at the earlier save prompt.
		Assert.EndsWith("/Noon check.pdf (Preview PDF)", WaitFor(() => Device.Requests.Skip(requests).FirstOrDefault(r => r.StartsWith("open file "))));
		// Waits until no form instance remains, since printing an unsaved form keeps no draft.
		WaitFor(() => Instances(app).Count == 0 ? "none" : null);
	}

	/// <summary>
	/// Blocks on .Result because the database calls are async.
	/// </summary>
	static List<FormInstance> Instances(App app) =>
		app.Phone.Services.GetRequiredService<IGlobalDatabaseAccessService>().GetAsyncConnection().Result.Table<FormInstance>().ToListAsync().Result;

	static string WaitForScript(int after, string part) => WaitFor(() => Device.Scripts.Skip(after).FirstOrDefault(s => s.Contains(part)));

	static string WaitFor(Func<string> find)
	{
		// Polls every 100 ms for up to 10 seconds (100 tries) and returns the first non-null
		// result.
		for (var waited = 0; waited < 10000; waited += 100)
		{
			if (find() is { } found)
				return found;
			Thread.Sleep(100);
		}
		throw new TimeoutException("never happened");
	}
}
