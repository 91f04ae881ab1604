/*
 * Exports one form instance by posting it to the configured REST endpoint inside a JSON envelope
 * carrying the application id, device id and form instance id. The outcome comes back as a message
 * string instead of an exception.
 */
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace WELRODEX.WebServices
{
    public class MobileDropBoxService
    {
        HttpClient client;

        public MobileDropBoxService()
        {
            client = new HttpClient ();
            // Caps buffered response bodies at 256000 bytes; a larger response makes PostAsync
            // throw, and the catch reports that as a failed export.
            client.MaxResponseContentBufferSize = 256000;
        }
    
        public async Task<String> PostFormInstanceAsync(FormInstance formInstance)
        {
            var RESTUrl = WELRODEX.Settings.ApplicationSettings.RESTUrl;
            var uri = new Uri(RESTUrl);

            var applicationIdProperty = new JProperty("ApplicationId", WELRODEX.Settings.ApplicationSettings.RESTAppId);
            var deviceIdProperty = new JProperty("DeviceId", Resolver.Resolve<IDevice>().Id);
            var formInstanceIdProperty = new JProperty("FormInstanceId", formInstance.FormInstanceId.ToString());

            // The settings read, Uri construction and ToJSON all run before the try, so failures
            // there reach the caller instead of becoming a message.
            var formInstanceJSON = new JProperty("Data", await formInstance.ToJSON(true));

            var jsonObject = new JObject(applicationIdProperty, 
                deviceIdProperty,
                formInstanceIdProperty, 
                formInstanceJSON);

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(jsonObject), System.Text.Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;

                response = await client.PostAsync (uri, content);
 
                // Any non-success status gives "Export Failed!"; when IsDebug is set, the response
                // is appended here, and exceptions append their message.
                if (response.IsSuccessStatusCode) { return "Export Sucessful!"; }
                else { return "Export Failed!" + (WelrodexShared.IsDebug ? "\nError: " + response : ""); }
            }
            catch (Exception ex)
            {
                return "Export Failed!" + (WelrodexShared.IsDebug ? "\nError: " + ex.Message : "");
            }
		}
    }
}
