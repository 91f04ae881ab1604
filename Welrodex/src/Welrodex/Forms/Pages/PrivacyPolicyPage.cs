/*
 * Shows the privacy policy by passing the configured policy location to the generic interface base
 * page, and sets the page title.
 */
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using HtmlAgilityPack;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class PrivacyPolicyPage : GenericInterfacePage
    {
        public PrivacyPolicyPage() : base(ApplicationSettings.PrivacyPolicyLocation)
        {
            InitializeComponent();

            Title = "Privacy Policy";
        } 
    }
}
