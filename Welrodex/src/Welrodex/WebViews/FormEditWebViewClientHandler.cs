/*
 * Routes URL requests raised by the form-editing web view. Requests whose protocol is "app" or
 * "talrafen" and whose action is one of five names are handled here: validation results, saving
 * form values, loading form values, the dirty flag and the photo selector. Any other protocol or
 * action is passed to the base handler, and its result is returned. Most handled actions are
 * dispatched through InvokeOnUIThread without being awaited, so the method returns true before
 * that work finishes.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Constants;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using WELRODEX.Utilities;
using PCLStorage;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using WELRODEX.Forms;

namespace WELRODEX.WebViews
{
    public class FormEditWebViewClientHandler : WelrodexWebViewClientHandler
    {
        private FormEditWebView formEditWebView;

        /// <summary>
        /// Chains to the two-argument constructor, using App.installer.InstallLocation as the
        /// install location.
        /// </summary>
        public FormEditWebViewClientHandler(FormEditWebView formWebView) : this(formWebView, App.installer.InstallLocation)
        {
        }

        public FormEditWebViewClientHandler(FormEditWebView formWebView, string appInstallLocation) :
            base(formWebView, appInstallLocation)
        {
            // Keeps the view typed as FormEditWebView so the form-specific members used in
            // InterceptClientRequest can be called; the base class receives the same instance.
            formEditWebView = formWebView;
        }

        public override async Task<bool> InterceptClientRequest(string strUrl)
        {
            // Handle WELRODEX app request
            var urlParser = new UrlActionParser(strUrl);
            
            // Both protocol names lead to the same action handling; any other protocol goes to the
            // base handler.
            switch (urlParser.Protocol)
            {
                case "app":
                case "talrafen":
                    switch (urlParser.Action)
                    {
                        case "ValidationResults":
                            // A missing Results parameter becomes an empty string, which is
                            // handled the same way as a passing validation.
                            var validationResults = urlParser.GetParameterValue("Results", string.Empty);

                            formEditWebView.InvokeOnUIThread(async () =>
                            {
                                // No validation errors, so the page is asked for its values by
                                // running JsFunctions.getFormValues(); otherwise the URL-decoded
                                // errors are shown.
                                if (string.IsNullOrEmpty(validationResults))
                                {
                                    formEditWebView.EvaluateJsOnWebView(JsFunctions.getFormValues());
                                    return;
                                }
                                else
                                {
                                    await formEditWebView.DisplayFormErrorMessage(WelrodexShared.UrlDecode(validationResults));
                                }
                            });
                            break;

                        case "SaveFormValues":
                            var valuesJson = urlParser.GetParameterValue("Values", string.Empty);
                            // The value is URL-decoded here, before dispatch, so SaveFormValues
                            // receives plain JSON text.
                            valuesJson = WelrodexShared.UrlDecode(valuesJson);

                            formEditWebView.InvokeOnUIThread(async () => await formEditWebView.SaveFormValues(valuesJson));
                            
                            break;

                        case "LoadFormValues":
                            // Unlike the other actions, this one is awaited directly on the
                            // current thread before the method returns true.
                            await formEditWebView.LoadFormValues();
                            break;

                        case "ReturnFormIsDirtyResult":
                            var dirtinessOutput = urlParser.GetParameterValue("IsDirty");
                            bool isDirty;

                            // bool.TryParse leaves isDirty false when IsDirty is missing or
                            // unparseable, so for example "yes" counts as not dirty.
                            bool.TryParse(dirtinessOutput, out isDirty);

                            formEditWebView.InvokeOnUIThread(async () => await formEditWebView.ExecuteIsDirtyActionResults(isDirty));

                            break;

                        case "OpenPhotoSelector":
                            var photoId = urlParser.GetParameterValue("PhotoId", string.Empty);
                            bool allowDestroyOption;

                            // The destroy option defaults to false when the parameter is absent or
                            // not "true"/"false".
                            bool.TryParse(urlParser.GetParameterValue("AllowDestroyOption"), out allowDestroyOption);
                            IFile selectedPhotoPath = null;

                            // Passes four callbacks in this order: take a new photo, choose an
                            // existing one, remove the photo, and alert that permissions were
                            // denied; photoId ties each result back to the page's photo field.
                            await FormPhoto.SelectAndExecutePhotoSelectionActionsWithPermissions(formEditWebView.CallerPage, allowDestroyOption,
                                                                                        async () => {
                                                                                            selectedPhotoPath = await FormPhoto.TakeNewPhoto();

                                                                                            // A null file leaves the page's photo unchanged;
                                                                                            // otherwise the file's Path is sent to the page
                                                                                            // through setFormPhoto.
                                                                                            if (selectedPhotoPath != null)
                                                                                            {
                                                                                                formEditWebView.EvaluateJsOnWebView(JsFunctions.setFormPhoto(photoId, selectedPhotoPath.Path));
                                                                                            }
                                                                                        },
                                                                                        async () => {
                                                                                            selectedPhotoPath = await FormPhoto.SelectNewPhoto();

                                                                                            if (selectedPhotoPath != null)
                                                                                            {
                                                                                                formEditWebView.EvaluateJsOnWebView(JsFunctions.setFormPhoto(photoId, selectedPhotoPath.Path));
                                                                                            }
                                                                                        },
                                                                                        async () => { formEditWebView.EvaluateJsOnWebView(JsFunctions.removeFormPhoto(photoId)); },
                                                                                        async () => { await formEditWebView.DisplayAlert.Invoke("Permissions Denied", "Unable to take or select photos.", "OK"); });

                            break;

                        default:
                            // An unknown action under a handled protocol falls back to the base
                            // handler and returns its answer.
                            return await base.InterceptClientRequest(strUrl);
                    }
                    break;

                default:
                    return await base.InterceptClientRequest(strUrl);
            }
            
            // Reached only by the handled actions, signalling that the request was consumed here.
            return true;
        }
    }
}
