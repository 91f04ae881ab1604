using Welrodex.Pages.Templates;
using Welrodex.ViewModels.LearningCourse;
using Microsoft.Maui.Controls.Xaml;

namespace Welrodex.Pages.LearningCourse;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CourseCompletionPage : BackgroundImageBase
{
}
