/*
 * Loads the XAML tick-box template, whose bindings to the choice's checked state, text and border
 * styling need no code here.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Services;
using Welrodex.Utilities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Welrodex.DataTemplates;

public partial class CheckboxQuestionChoiceTemplate : ResourceDictionary
{
	public CheckboxQuestionChoiceTemplate()
	{
		InitializeComponent();
	}
}
