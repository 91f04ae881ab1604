namespace Welrodex.Constants;

/// <summary>
/// Constant string values used to identify learning course actions.
/// </summary>
public static class LearningCourseActions
{
	/// <summary>
	/// Used to begin a course.
	/// </summary>
	public const string BeginCourse = "BeginCourse";

	/// <summary>
	/// Used to obtain the next available category content.
	/// </summary>
	public const string GetNextCategoryTopContent = "GetNextCategoryTopContent";

	/// <summary>
	/// Used to obtain the next available item in the sequence.
	/// </summary>
	public const string GetNextSequentialContent = "GetNextSequentialContent";

	/// <summary>
	/// Used to begin a page that gives the user an option to print or email a course completion certificate.
	/// </summary>
	public const string OpenCourseCompletionPage = "OpenCourseCompletionPage";
}
