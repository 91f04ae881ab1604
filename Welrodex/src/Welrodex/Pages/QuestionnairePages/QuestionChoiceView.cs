using Welrodex.Models.ContentDatabase;
using Newtonsoft.Json;

namespace Welrodex.Pages.QuestionnairePages;

/// <summary>
/// Base View Contents for a Question Choice.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class QuestionChoiceView : ContentView
{
	#region BindableProperties
	/// <summary>
	/// A Boolean value indicating whether or not this Choice is Read Only or not.
	/// </summary>
	public static readonly BindableProperty ReadOnlyProperty =
		BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(QuestionChoiceView), false, Microsoft.Maui.Controls.BindingMode.OneWay, propertyChanged: OnReadOnlyChanged);
	
	/// <summary>
	/// The actual Question Choice Text.
	/// </summary>
	public static readonly BindableProperty ChoiceTextProperty =
		BindableProperty.Create(nameof(ChoiceText), typeof(string), typeof(QuestionChoiceView), defaultValue: "(No text defined for this choice");
	#endregion

	#region Properties
	/// <summary>
	/// The QuestionId which the Question Choice belongs to.
	/// </summary>
	[JsonIgnore]
	public Guid QuestionId { get; set; }
	
	public QuestionChoice? ChoiceModel { get; set; }

	/// <summary>
	/// Whether or not the current Choice is the correct choice or not.
	/// </summary>
	public virtual bool IsCorrect => false;

	/// <summary>
	/// Whether or not the Question Choice has been Answered or not.
	/// </summary>
	public virtual bool IsAnswered => false;

	/// <summary>
	/// A Boolean value indicating whether or not this Choice is Read Only or not.
	/// </summary>
	[JsonProperty]
	public bool ReadOnly
	{
		get => (bool)this.GetValue(ReadOnlyProperty);
		set => this.SetValue(ReadOnlyProperty, value);
	}

	/// <summary>
	/// The actual Question Choice Text.
	/// </summary>
	[JsonProperty]
	public string ChoiceText
	{
		get => (string)this.GetValue(ChoiceTextProperty);
		set => this.SetValue(ChoiceTextProperty, value);
	}
	#endregion

	#region Colors
	protected static Color Default =>      Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ffdee2e6") :  Color.FromArgb("#ff212529");
	protected static Color DefaultBg =>    Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#00ffffff") :  Color.FromArgb("#00000000");
	protected static Color Disabled =>     Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ffa7acb1") :  Color.FromArgb("#ff2b2f32");
	protected static Color DisabledBg =>   Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ff161719") :  Color.FromArgb("#ffe2e3e5");

	protected static Color Success =>      Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ff75b798") :  Color.FromArgb("#ff0a3622");
	protected static Color SuccessBg =>    Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ff051b11") :  Color.FromArgb("#ffd1e7dd");
	protected static Color Danger =>       Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ffea868f") :  Color.FromArgb("#ff58151c");
	protected static Color DangerBg =>     Application.Current?.RequestedTheme == AppTheme.Light ?  Color.FromArgb("#ff2c0b0e") :  Color.FromArgb("#fff8d7da");
	#endregion

	#region Methods
	/// <summary>
	/// Reset the Choice View
	/// </summary>
	public virtual void Reset() {}

	/// <summary>
	/// Set CSS Style changes based on current state.
	/// </summary>
	public virtual void SetStyles() {}

	/// <summary>
	/// When the ReadOnly Property has changed, set CSS Style changes. 
	/// </summary>
	/// <param name="bindable">The binded UI Element.</param>
	/// <param name="oldValue">The previous ReadOnly Value.</param>
	/// <param name="newValue">The new ReadOnly Value.</param>
	private static void OnReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		((QuestionChoiceView)bindable).SetStyles();
	}
	#endregion
}
