using System.Collections.Concurrent;
using iTextSharp.text.pdf;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Digital forms. The form's page answers the app's scripts with talraFen:// links; the phone has no JS engine,
// so the test sends the links the sample form's script sends (values encoded twice).
[Collection(PhoneDroidCollection.Name)]
public sealed class FormJobTests
{
	const string Tools = "talraFen://FetchCategoryContent?CategoryId=00000025-0000-0000-0000-0000000000c1", Inspection = "link://00000025-0000-0000-0000-0000000000b1";
	readonly ConcurrentQueue<string> scripts = new();
	PhoneHost phone;

	[Fact]
	public void AFilledFormWithAPhotoIsKeptReopenedEditedExportedAndPrinted()
	{
		using var app = new LegacyApp().Install();
		PhoneHost.Output = line => { if (line.StartsWith("[js] ")) scripts.Enqueue(line); };
		phone = app.Phone;
		phone.Link(Tools);
		OpenForm();

		var camera = Path.Combine(app.DataFolder, "..", "camera.jpg");
		File.WriteAllBytes(camera, [0xFF, 0xD8, 0xFF, 0xD9]);
		phone.Photo(camera);
		phone.Link("talraFen://OpenPhotoSelector?PhotoId=EquipmentPhoto&AllowDestroyOption=false");
		phone.WaitFor("Select Photo");
		phone.Tap("Take Photo");
		var setPhoto = WaitForScript("setFormPhoto('EquipmentPhoto', '");
		var photo = setPhoto[(setPhoto.LastIndexOf(", '") + 3)..setPhoto.LastIndexOf("')")];
		Assert.Equal([0xFF, 0xD8, 0xFF, 0xD9], File.ReadAllBytes(photo));

		// The inspector's name is required: the form reports it and nothing is kept.
		phone.Tap("Save");
		WaitForScript("validateForm();");
		phone.Link("talraFen://ValidationResults?Results=" + Twice("Inspector name is required"));
		phone.WaitFor("Please fix these errors before continuing: Inspector name is required");
		phone.Tap("OK");
		phone.Tap("Save");
		Answer(("InspectorName", "textbox", "Ann Smith"), ("Remarks", "textbox", "Hinge\nworn"), ("EquipmentPhoto", "photo", photo));
		phone.WaitFor("successfully saved");
		phone.Tap("OK");
		phone.Tap("Close");
		WaitForScript("getFormIsDirty();");
		phone.Link("talraFen://ReturnFormIsDirtyResult?IsDirty=false");
		phone.WaitFor("== MainInterfacePage");

		// Reopened from its form's drafts, the instance shows its values and takes an edit, a name, an export and a print.
		OpenForm();
		phone.Menu();
		phone.WaitFor("(Unnamed draft)");
		phone.Tap("(Unnamed draft)");
		WaitForScript("getFormIsDirty();");
		phone.Link("talraFen://ReturnFormIsDirtyResult?IsDirty=false");
		var values = WaitForScript("'value': 'Ann Smith'");
		Assert.Contains("setFormValues(", values);
		Assert.Contains("'value': 'Hinge\\nworn'", values);
		phone.Tap("Save");
		(string, string, string)[] edited = [("InspectorName", "textbox", "Ann Smith"), ("Remarks", "textbox", "Hinge replaced"), ("EquipmentPhoto", "photo", photo), ("InspectedAt", "datetime", "2026-05-04T10:30")];
		Answer(edited);
		phone.WaitFor("successfully saved");
		phone.Tap("OK");
		phone.Menu();
		phone.Tap("info-black");
		phone.WaitFor("== FormInstanceDetailsPage");
		phone.Tap("draft.png");
		phone.Enter("Draft Name", "Morning check");
		phone.Tap("save.png");
		phone.WaitFor("Morning check");
		phone.Back();
		phone.Menu();

		phone.Tap("Export");
		Answer(edited);
		phone.WaitFor("do not transmit PII");
		phone.Tap("OK");
		phone.WaitFor("Export Sucessful!");
		phone.Tap("OK");
		var export = File.ReadAllText(Path.Combine(app.ReceivedFolder, "dropbox", "1.json"));
		Assert.Contains("Hinge replaced", export);
		Assert.Contains("Morning check", export);
		Assert.Contains("'data':'/9j/2Q=='", export);
		Assert.Contains("'value': '2026-05-04 10:30'", export); // the date-time's separator exported as a space

		var requests = PhoneHost.Requests.Count;
		phone.Tap("Print");
		Answer(edited);
		phone.WaitFor("do not transmit PII");
		phone.Tap("OK");
		phone.WaitFor("== FormPage");
		var view = LegacyApp.Wait(() => PhoneHost.Requests.Skip(requests).FirstOrDefault(r => r.Contains(".pdf (application/pdf)")));
		var pdf = new PdfReader(Uri.UnescapeDataString(view[(view.IndexOf("/files/") + 6)..view.LastIndexOf(" (")]));
		Assert.Equal("Ann Smith", pdf.AcroFields.GetField("InspectorName"));
		Assert.Equal("Hinge replaced", pdf.AcroFields.GetField("Remarks"));
		pdf.Close();
	}

	void OpenForm()
	{
		phone.Link(Inspection);
		LegacyApp.Wait(() => phone.Show() is var shown && shown.Contains("== FormPage") && shown.Contains(".html>") ? shown : null);
	}

	static string Twice(string value) => Uri.EscapeDataString(Uri.EscapeDataString(value));

	/// <summary>The form's script: validateForm answers ValidationResults, getFormValues answers SaveFormValues.</summary>
	void Answer(params (string Id, string Type, string Value)[] values)
	{
		WaitForScript("validateForm();");
		phone.Link("talraFen://ValidationResults?Results=");
		WaitForScript("getFormValues(true, true);");
		phone.Link("talraFen://SaveFormValues?Values=" + Twice(Newtonsoft.Json.JsonConvert.SerializeObject(values.ToDictionary(v => v.Id, v => new { type = v.Type, value = v.Value }))));
	}

	/// <summary>The first script since the last one taken that contains text (the page is looked at meanwhile, as its web view draws); the scripts before it are dropped.</summary>
	string WaitForScript(string text) => LegacyApp.Wait(() =>
	{
		phone.Show();
		while (scripts.TryDequeue(out var script))
			if (script.Contains(text))
				return script;
		return null;
	});
}
