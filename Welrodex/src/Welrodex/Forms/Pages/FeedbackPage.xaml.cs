/*
 * Feedback form that files a Zendesk ticket. On first appearance it loads the ticket categories
 * from the web service into the picker and keeps their values in a parallel list. Submit validates
 * the form, reads the fields and checks connectivity. It then creates the ticket while the
 * page shows its loading state and pushes FeedbackResultsPage with the outcome. When the page is
 * presented modally, the toolbar gets a Close button that dismisses the modal.
 */
using WELRODEX.Abstractions;
using WELRODEX.Forms.Behaviors;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Entry = Xamarin.Forms.Entry;

namespace WELRODEX.Forms.Pages
{
    public partial class FeedbackPage : BackgroundImagePage
    {
        // Cache the category names and values from the the Zendesk web service.
        private List<String> categoryNameList;
        /// <summary>
        /// Parallel to categoryNameList: picker index i maps to categoryValueList[i], and that
        /// value is what the ticket receives.
        /// </summary>
        private List<String> categoryValueList;
        /// <summary>
        /// Set only after the load finishes, so categories are fetched once per page instance and
        /// not again each time the page reappears.
        /// </summary>
        private Boolean categoriesInitialized;

        // Determines if this is presented as a full-fledged navigation page rather than as a modal.
        private Boolean presentedModally = true;

        public FeedbackPage(Boolean presentedModally = true)
        {
            // Assigned before SetUpNavBar runs, because that method reads it to decide whether to
            // add Close.
            this.presentedModally = presentedModally;

            InitializeComponent();

            // Switches the Android soft-input mode for the whole application, not just this page,
            // so the window pans to keep the focused field above the keyboard.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);

            SetUpNavBar();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Populate the Picker view control with options.
            if (!categoriesInitialized)
            {
                try
                {
                    await GetFeedbackCategories();
                    categoriesInitialized = true;
                }
                catch (Exception)
                {
                    await DisplayAlert("Error", "The feedback categories could not be loaded. Please check your internet connection.", "OK");
                }
            }
        }

        public async Task GetFeedbackCategories()
        {
            // Get the feedback categories from the web service.
            JArray categoriesArray = (JArray)JObject.Parse(await new Zendesk().GetFeedbackCategories())["ticket_field"]["custom_field_options"];

            // Create the category collection out of Name and Value key pairs.
            categoryNameList = new List<String>();
            categoryValueList = new List<String>();
            foreach (JObject category in categoriesArray)
            {
                categoryNameList.Add(category["name"].ToString());
                categoryValueList.Add(category["value"].ToString());
            }

            // Add the items to the picker control.
            CategoryPicker.ItemsSource = categoryNameList;
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            var closeButton
                = new ToolbarItem
                {
                    Text = "Close",
                    IconImageSource = "Images/close",
                    Order = ToolbarItemOrder.Primary,
                    Command = new Command(async () =>
                    {
                        // The keyboard is hidden before the pop so it does not stay up over the
                        // page underneath.
                        DependencyService.Get<INativeOperations>().HideKeyboard();
                        await Navigation.PopModalAsync();

                    })
                };

            // The base SetUpNavBar clears ToolbarItems, so Close is added again on every rebuild,
            // including rebuilds triggered by the Tutorial or Notes setters.
            if (presentedModally)
            {
                ToolbarItems.Add(closeButton);
            }
        }

        async void OnSubmitClicked(object sender, EventArgs e)
        {            
            // Make sure all fields are valid before continuing.
            if (!FormIsValid())
            {
                await DisplayAlert("Error", "Please fix the errors on the form before proceeding.", "OK");
                return;
            }            

            // Retrieve the user content from the form.
            String nameText = NameEntry.Text;
            String emailText = EmailEntry.Text;
            String subjectText = SubjectEntry.Text;
            String descriptionText = DescriptionEditor.Text;
            // With no selection, SelectedIndex is -1 and an empty category is sent. Otherwise the
            // picker index picks the matching value; for example, index 2 sends
            // categoryValueList[2].
            String feedbackCategoryText = WelrodexShared.UrlDecode(CategoryPicker.SelectedIndex >= 0 ? categoryValueList[CategoryPicker.SelectedIndex] : String.Empty);

            // Send the feedback.
            await AddFeedback(nameText, emailText, subjectText, descriptionText, feedbackCategoryText);
        }

        Boolean FormIsValid()
        {
            // Each property is explicitly separated so we can trigger the result alert bubbles on each component.
            return SubjectValidator.TriggerChangeAndGetIsValid()
                & EmailValidator.TriggerChangeAndGetIsValid()
                & DescriptionValidator.TriggerChangeAndGetIsValid();
        }

        async Task AddFeedback(String name, String email, String title, String description, String feedbackCategory)
        {

            // Check for an internet connection first and notify the user.
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                await DisplayAlert("Offline", "Please connect to the internet to submit the feedback.",
                    "OK");
                return;
            }

            // Block the form from being submitted while we're waiting for a response.
            IsLoading = true;

            // Create the Zendesk ticket via the web service call.
            Boolean ticketCreationSuccesful = false;
            // IsLoading is reset in finally, so the form is unblocked whether the call succeeds,
            // returns false or throws.
            try
            {
                Zendesk zendeskServiceClient = new Zendesk();
                // A false result still leads to FeedbackResultsPage; only an exception keeps the
                // user on this form.
                ticketCreationSuccesful = await zendeskServiceClient.CreateZendeskTicket(title, description, name, email, feedbackCategory);
            }
            catch (Exception ex)
            {
                // Debug builds append the exception message, while other builds only direct the
                // user to support.
                String errorMessage = "There was an error while sending feedback";
                if (WelrodexShared.IsDebug)
                {
                    errorMessage += ": " + ex.Message;
                }
                else
                {
                    errorMessage += ". Please contact support.";
                }

                await DisplayAlert("Error", errorMessage, "OK");
                return;
            }
            finally
            {
                IsLoading = false;
            }

            // Redirect the user as appropriate to a results page.
            await Navigation.PushAsync(new FeedbackResultsPage(ticketCreationSuccesful, presentedModally)
            {
                Title = this.Title
            });
        }

        void OnUnfocused(object sender, FocusEventArgs e)
        {
            // Uses an exact type comparison, so only a plain Entry or PlaceholderEditor is
            // handled. Only trailing space characters are removed: "Jane  " becomes "Jane", while
            // leading spaces and tabs stay.
            if (sender.GetType() == typeof(Entry))
            {
                Entry originalSender = (Entry)sender;
                if (originalSender.Text != null)
                {
                    originalSender.Text = originalSender.Text.TrimEnd(' ');
                }
            }
            else if (sender.GetType() == typeof(PlaceholderEditor))
            {
                PlaceholderEditor originalSender = (PlaceholderEditor)sender;
                if (originalSender.Text != null) {
                    originalSender.Text = originalSender.Text.TrimEnd(' ');
                }
            }
        }
    }
}
