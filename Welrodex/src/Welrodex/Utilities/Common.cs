/*
 * Static helpers shared across the app. Typed getters and setters wrap the
 * Application.Current.Properties dictionary: setters overwrite any entry and return the value, and
 * getters give false or an empty string for missing keys. Other helpers check a file extension,
 * write text to disk, load HTML into a WebView using the installer's folder as base, and probe a
 * URL for a direct 200 response.
 */
using Plugin.Media.Abstractions;
using WELRODEX.Forms;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace WELRODEX.Utilities
{
    public static class Common
    {
        /* Standard Utilities */
        public static bool IsPDF(string url)
        {
            // Compares the last three characters case-insensitively, so "doc.PDF" gives true and
            // so does "x.mypdf"; a string shorter than three characters makes Substring throw.
            return (url.ToLower().Substring(url.Length - 3) == "pdf");
        }

        /* Application Property Methods */
        public static object SetApplicationObject(string name, object value)
        {
            // Replaces any entry stored under the name and hands the same value back to the
            // caller.
            if (Application.Current.Properties.ContainsKey(name))
                Application.Current.Properties.Remove(name);

            Application.Current.Properties[name] = value;
            return value;
        }

        public static object GetApplicationObject(string name)
        {
            if (!Application.Current.Properties.ContainsKey(name))
                return null;

            return Application.Current.Properties[name];
        }

        public static bool SetApplicationProperty(string name, bool value)
        {
            if (Application.Current.Properties.ContainsKey(name))
                Application.Current.Properties.Remove(name);

            Application.Current.Properties[name] = value;
            return value;
        }

        public static bool GetApplicationProperty(string name)
        {
            // A missing key reads as false; a stored value goes through Convert.ToBoolean, so the
            // string "True" also yields true.
            if (!Application.Current.Properties.ContainsKey(name))
                return false;

            return Convert.ToBoolean(Application.Current.Properties[name]);
        }

        public static string SetApplicationPropertyString(string name, string value)
        {
            if (Application.Current.Properties.ContainsKey(name))
                Application.Current.Properties.Remove(name);

            Application.Current.Properties[name] = value;
            return value;
        }

        public static string GetApplicationPropertyString(string name)
        {
            // A missing key yields an empty string rather than null.
            if (!Application.Current.Properties.ContainsKey(name))
                return "";

            return Convert.ToString(Application.Current.Properties[name]);
        }

        public static bool StringToFile(string stringToWrite, string fileName)
        {
            // Any write failure is swallowed and reported only as false.
            try
            {
                File.WriteAllText(fileName, stringToWrite);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /* HTML Helpers */
        public static WebView HtmlToWebView(string html, WebView webView)
        {
            // The installer's folder serves as the base for relative links in the HTML.
            string baseUrl = App.installer.InstallLocation;

            if (WelrodexShared.IsAndroid)
            {
                if (WelrodexShared.IsAndroid)
                    baseUrl = "file://" + baseUrl + "/";

                webView.Source = new HtmlWebViewSource
                {
                    Html = html,
                    BaseUrl = baseUrl
                };
            }
            else
            {
                // Other platforms write the HTML to a GUID-named file in the install folder and
                // load it by path, so each call leaves a new file behind.
                string fullPath = baseUrl + "/" + Guid.NewGuid().ToString() + ".html";
                File.WriteAllText(fullPath, html);

                webView.Source = new UrlWebViewSource
                {
                    Url = fullPath
                };
            }

            return webView;
        }

        /* Web Helpers */
        public static bool RemoteFileExists(string url)
        {
            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";

                var response = request.GetResponse() as HttpWebResponse;
                

                // Redirects will throw us off, but not get us to the file
                if (response.ResponseUri.AbsoluteUri != url)
                {                    
                    response.Close();

                    return false;
                }

                response.Close();

                // Only an unredirected 200 counts; error statuses make GetResponse throw a
                // WebException, which the catch turns into false.
                return (response.StatusCode == HttpStatusCode.OK);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
