using Welrodex.ViewModels.LearningCourse;
using Welrodex.Pages.Templates;

namespace Welrodex.Pages.LearningCourse;

public partial class CourseCompletionPage : BackgroundImageBase
{
}
