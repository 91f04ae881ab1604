// Which of the app's renderers draws which of its Xamarin.Forms elements (Xamarin.Forms' renderer registry reads these at Forms.Init).
using WELRODEX.Droid.Renderers;
using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Accordion), typeof(AccordionRenderer))]
[assembly: ExportRenderer(typeof(InterfaceWebView), typeof(InterfaceWebViewRenderer))]
[assembly: ExportRenderer(typeof(DynamicHeightWebView), typeof(DynamicHeightWebViewRenderer))]
[assembly: ExportRenderer(typeof(PlaceholderEditor), typeof(PlaceholderEditorRenderer))]
[assembly: ExportRenderer(typeof(WordWrappedEditor), typeof(WordWrappedEditorRenderer))]
[assembly: ExportRenderer(typeof(TransparentListView), typeof(TransparentListViewRenderer))]
[assembly: ExportRenderer(typeof(WELRODEXSearchBar), typeof(WELRODEXSearchBarRenderer))]
[assembly: ExportRenderer(typeof(WelrodexPicker), typeof(WelrodexPickerRenderer))]
[assembly: ExportRenderer(typeof(WelrodexMap), typeof(WelrodexMapRenderer))]
[assembly: ExportRenderer(typeof(InstructionsPage), typeof(InstructionsPageRenderer))]
[assembly: ExportRenderer(typeof(RoleSelectionPage), typeof(RoleSelectionPageRenderer))]
[assembly: ExportRenderer(typeof(ReferenceMasterDetailPage), typeof(ReferenceMasterDetailRenderer))]
[assembly: ExportRenderer(typeof(WelrodexNavigationPage), typeof(WelrodexNavigationPageRenderer))]
[assembly: ExportRenderer(typeof(WelrodexFormNavigationPage), typeof(WelrodexFormNavigationPageRenderer))]
[assembly: ExportRenderer(typeof(QuestionnaireNavigationPage), typeof(QuestionnaireNavigationPageRenderer))]
[assembly: ExportRenderer(typeof(LearningCourseNavigationPage), typeof(LearningCourseNavigationPageRenderer))]
[assembly: ExportRenderer(typeof(LearningCourseMainTabbedPage), typeof(LearningCourseMainTabbedPageRenderer))]
