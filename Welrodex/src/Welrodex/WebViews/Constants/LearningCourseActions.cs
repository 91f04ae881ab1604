/*
 * Action names for moving through a learning course. As in Actions, each value equals its member
 * name.
 */
namespace WELRODEX.WebViews.Constants
{
    public static class LearningCourseActions
    {
        public const string BeginCourse = "BeginCourse";

        public const string GetNextCategoryTopContent = "GetNextCategoryTopContent";

        public const string GetNextSequentialContent = "GetNextSequentialContent";

        public const string OpenCourseCompletionPage = "OpenCourseCompletionPage";
    }
}
