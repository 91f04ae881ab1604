/*
 * Declares QuestionnaireNavigationPageRenderer, which ExportRenderers registers for
 * QuestionnaireNavigationPage. All of its drawing comes from WelrodexNavigationPageRenderer;
 * beyond passing the context to the base constructor, it adds only a private XfNavPage property.
 */
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;

using AToolbar = Android.Support.V7.Widget.Toolbar;
using ATextView = Android.Support.V7.Widget.AppCompatTextView;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using WELRODEX.Utilities;

namespace WELRODEX.Droid.Renderers
{
    public class QuestionnaireNavigationPageRenderer : WelrodexNavigationPageRenderer
    {
        public QuestionnaireNavigationPageRenderer(Android.Content.Context context) : base(context)
        {
        }

        QuestionnaireNavigationPage XfNavPage { get; set; }
    }
}
