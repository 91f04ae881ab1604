/*
 * A web-view interface page for course content. The base GenericInterfacePage works on the
 * MainWebView declared in the XAML, and Dispose drops that view after the base cleanup.
 */
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseGenericInterfacePage : GenericInterfacePage
    {
        public LearningCourseGenericInterfacePage ( string src ) : base ( src )
        {
            InitializeComponent ( );
            // This must follow InitializeComponent, which creates MainWebView; the setup task is
            // kept in initialized.
            initialized = InitializeWebView ( );
        }

        protected override InterfaceWebView WebView { get { return MainWebView; } }
        protected LearningCourseWebView LCWebView { get { return MainWebView; } }


        public override void Dispose ( )
        {
            base.Dispose ( );
            MainWebView = null;
        }
    }
}
