// Shows the details of one configuration package, opened from the info action of the download page.
using WELRODEX.Data.Models;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public partial class AppConfigurationDetailPage : ContentPage
    {
        public AppConfigurationDetailPage(AppConfiguration configuration)
        {
            InitializeComponent();
            BindingContext = configuration;
            Title = "Item Details";
        }
    }
}
