/*
 * Talks to the Zendesk REST API. CreateZendeskTicket builds a request body by string concatenation
 * from the feedback text and settings, then posts it. GetFeedbackCategories fetches one ticket
 * field definition and returns the raw body. Both use Basic auth in the API-token form, and the
 * configured ids and tag value are read from settings once, when the instance is created.
 */
using WELRODEX.Utilities;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace WELRODEX.WebServices
{
    public class Zendesk
    {
        string zendeskApiKey = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.APIKey;

        string custom_field_id = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.ApplicationFieldID;
        string custom_field_value = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.ApplicationFieldValue;

        string deviceTypeFieldId = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.DeviceTypeFieldID;

        string tags = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.AppTag;

        string appVersionFieldId = WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.ApplicationVersionFieldID;
        const string zendeskDomain = "helpdesk.example";
        const string zendeskLoginEmail = "support@helpdesk.example";

        /// <summary>
        /// JsonConvert.ToString returns a quoted, escaped JSON literal, and the outer quotes are
        /// cut off so the result can sit between the body's own quotes; for example, a"b becomes
        /// a\"b, and null becomes empty.
        /// </summary>
        static string EscapeJson(string value)
        {
            string quoted = JsonConvert.ToString(value ?? string.Empty);
            return quoted.Substring(1, quoted.Length - 2);
        }

        public async Task<bool> CreateZendeskTicket(string subject, string message, string senderName, string senderEmail, string feedbackCategory)
        {
            // A blank subject, message or email returns false without sending a request; the
            // sender name may be empty.
            if (string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(message) || string.IsNullOrWhiteSpace(senderEmail))
            {
                return false;
            }

            var deviceType = WelrodexShared.DeviceManufacturer + " " + WelrodexShared.DeviceModel + " " + WelrodexShared.DeviceType + ", " + WelrodexShared.OSName + " " + WelrodexShared.OSVersion;

            var appVersion = WelrodexShared.AppVersion;

            // An empty setting is replaced on the instance itself, so later calls reuse this
            // fallback id.
            if(string.IsNullOrEmpty(this.deviceTypeFieldId)) { this.deviceTypeFieldId = "24139303"; }
            var category_id = "24202256";
            var applicationTitleId = "25505946";
            var applicationVersionId = "25505966";
            // The tags and field ids go in unquoted, so the AppTag setting must already be JSON
            // (such as an array) and each id must be numeric text; the title and version fields
            // are added only when UseMCM is on and the installer has a configuration.
            string ticket = "{\"ticket\":{\"tags\":" + tags + ",\"ticket_form_id\":55554,\"brand_id\":81100,\"subject\":\"" + EscapeJson(subject) + "\",\"comment\":{\"body\":\"" + EscapeJson(message) + "\"},\"custom_fields\":[{ \"id\":" + custom_field_id + ", \"value\":\"" + custom_field_value + "\"}, { \"id\":" + category_id + ", \"value\":\"" + EscapeJson(feedbackCategory) + "\"}, { \"id\":" + deviceTypeFieldId + ", \"value\":\"" + deviceType + "\"},{ \"id\":" + appVersionFieldId + ", \"value\":\"" + appVersion + "\"}"+ ((WELRODEX.Settings.ApplicationSettings.UseMCM && WELRODEX.Forms.App.installer.Configuration != null) ? ",{ \"id\":" + applicationTitleId + ", \"value\":\"" + WELRODEX.Forms.App.installer.Configuration.Title + "\"},{ \"id\":" + applicationVersionId + ", \"value\":\"" + WELRODEX.Forms.App.installer.Configuration.Version + "\"}" : "")+ "],\"requester\":{\"name\":\"" + EscapeJson(senderName) + "\",\"email\":\"" + EscapeJson(senderEmail) + "\"}}}";

            Uri targetUri = new Uri(WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.ZendeskUrl + "/api/v2/tickets.json");

            HttpClient httpClient = new HttpClient();
            HttpContent content = new StringContent(ticket, Encoding.UTF8, "application/json");

            // The Basic credentials are the base64 of email/token:key, the form the API uses for
            // token authentication.
            httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(zendeskLoginEmail + "/token" + ":" + zendeskApiKey)));
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Only the success status is reported; a transport failure throws out of PostAsync to
            // the caller.
            var result = await httpClient.PostAsync(targetUri, content);
            return result.IsSuccessStatusCode;
        }

        public async Task<string> GetFeedbackCategories()
        {
            // Requests the field whose id matches category_id in CreateZendeskTicket, and returns
            // the body as text whatever the status code.
            Uri targetUri = new Uri(WELRODEX.Settings.ApplicationSettings.FeedbackConfigurationSettings.ZendeskUrl + "/api/v2/ticket_fields/24202256.json");

            HttpClient httpClient = new HttpClient();

            httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(zendeskLoginEmail + "/token" + ":" + zendeskApiKey)));

            var response = await httpClient.GetAsync(targetUri);
            return await response.Content.ReadAsStringAsync();
        }
    }
}
