/*
 * Unit tests of four validation models, run without the UI. Each test sets properties, calls the
 * model's validate method, and checks both its result and the per-field error strings, where an
 * empty string means the field is valid. Reset puts a model back to its starting values.
 */
using Welrodex.Validation;
using Xunit;

namespace Welrodex.Tests;

// The rules of the four validation models that the app's pages call.
public class ValidationModelTests
{
	[Fact]
	public void CommandCoinFormReportsEachMissingFieldAndPassesWhenFilled()
	{
		// With only Occasion set, coin type and recipient are reported missing. Date is not
		// flagged even though it is never set.
		var model = new CommandCoinValidationModel { Occasion = "Change of command" };

		Assert.False(model.OnValidateCommandCoinForm());
		Assert.Equal(" (required)", model.CoinTypePickerError);
		Assert.Equal(" (required)", model.RecipientEntryError);
		Assert.Equal(string.Empty, model.OccasionEntryError);
		Assert.Equal(string.Empty, model.DatePickerError);

		model.CoinType = "Gold";
		model.Recipient = "SSgt Doe";
		// With Recipient and Justification filled too, the form passes and the earlier errors
		// clear.
		model.Justification = "Outstanding work";
		Assert.True(model.OnValidateCommandCoinForm());
		Assert.Equal(string.Empty, model.CoinTypePickerError);

		// Reset empties the fields and sets the date to today in MM/dd/yyyy.
		model.Reset();
		Assert.Equal(string.Empty, model.CoinType);
		Assert.Equal(DateTime.Today.ToString("MM/dd/yyyy"), model.Date);
	}

	[Fact]
	public void CourseCertificateNameIsRequiredAndAtMostFiftyCharacters()
	{
		var model = new CourseCertificateValidationModel { Name = "" };
		Assert.False(model.Validate());
		Assert.Equal("required", model.NameError);

		// 51 characters is one over the limit.
		model.Name = new string('a', 51);
		Assert.False(model.Validate());
		Assert.Equal("Must be 50 characters or less", model.NameError);

		model.Name = "Jane Doe";
		Assert.True(model.Validate());
		Assert.Equal(string.Empty, model.NameError);
	}

	[Fact]
	public void CourseCompletionDodIdMustHaveTenCharactersAndMatchItsConfirmation()
	{
		// A 5-character ID fails on length even though it matches its confirmation.
		var model = new CourseCompletionValidationModel { Name = "Jane Doe", DodId = "12345", DodIdConfirmation = "12345" };
		Assert.False(model.Validate());
		Assert.Equal("Must be 10 characters", model.DodIdError);

		model.DodId = "1234567890";
		model.DodIdConfirmation = "0987654321";
		Assert.False(model.Validate());
		// The length error clears, and the mismatch is reported on the confirmation field instead.
		Assert.Equal(string.Empty, model.DodIdError);
		Assert.Equal("DoD ID fields do not match", model.DodIdConfirmationError);

		model.DodIdConfirmation = "1234567890";
		Assert.True(model.Validate());
	}

	[Fact]
	public void FeedbackRefusesBlankFieldsAndMalformedEmail()
	{
		var model = new FeedbackValidationModel();
		// Reset on a new model fills in "required" for its blank fields at once.
		model.Reset();
		Assert.Equal("required", model.NameEntryError);
		Assert.Equal("required", model.CategoryPickerError);

		model.Name = "Jane";
		// Every other field is filled, so the address without "@" is the only failure.
		model.Email = "jane.example.com";
		model.Subject = "Links";
		model.Category = "Bug";
		model.Description = "A link is broken";
		Assert.False(model.ValidateFeedback());
		Assert.Equal("invalid format", model.EmailEntryError);
		Assert.Equal(string.Empty, model.NameEntryError);

		model.Email = "jane@example.com";
		Assert.True(model.ValidateFeedback());
		Assert.Equal(string.Empty, model.EmailEntryError);
	}
}
