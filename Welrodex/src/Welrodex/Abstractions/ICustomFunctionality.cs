/*
 * Extension points that a customised build of the app supplies. They cover parsing extra
 * configuration data from a configuration object or a source path, optionally with a database path
 * and a percentage progress callback, and a pre-installation step. They also handle role taps and
 * app-specific commands through navigation callbacks, supply the main page, map page, background
 * image and extra toolbar items, add database types and styles, and intercept web view requests.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Pages;
using WELRODEX.WebViews;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Abstractions
{
    public interface ICustomFunctionality
    {
        Task ParseAdditionalData(AppConfiguration configuration);
        Task ParseAdditionalData(AppConfiguration configuration, Action<int> onPercentUpdate);
        Task ParseAdditionalData(string configurationSourcePath);
        Task ParseAdditionalData(string configurationSourcePath, string databasePath);
        Task ParseAdditionalData(string configurationSourcePath, string databasePath, Action<int> onPercentUpdate);
        Task PreInstallationProcedure(AppConfiguration configuration);
        Task PreInstallationProcedure(string configurationSourcePath);
        Task<bool> RoleOnClick(Role role, Func<ContentPage, Task> onNavigation, string titleOverride, Page callingPage);
        Task<Page> GetMainInterfacePage();
        ImageSource GetBackgroundImagePagesSource(double width, double height);
        Task<MapPage> GetMapPage(Map map, List<MapLocationList> locations, MapLocation startingLocation);
        List<ToolbarItem> GetAdditionalBGIPageToolbarItems(Page ownerPage);

        System.Type[] AdditionalDatabaseTypes { get; }

        List<KeyValuePair<string, Style>> ParseAdditionalStyles(JContainer styles, JContainer constants);

        Task<int> InterceptClientRequest(string strUrl, IWelrodexWebView callingWebView = null);
        ///<param name="command">The name of the WELRODEX specific command</param>
        Task<int> OnWELRODEXCommand(string command, Func<Page, Task> onNavigation, string titleOverride, Page callingPage);
    }

}
