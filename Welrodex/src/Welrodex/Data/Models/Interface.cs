using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using WELRODEX;
using Xamarin.Forms;
using System.IO;
using WELRODEX.Data.Lib;
using WELRODEX.WebViews;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using AppType = WELRODEX.Settings.ApplicationSettings.ApplicationType;
using PCLStorage;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// An Interface
    /// </summary>
    public class Interface : WelrodexClickListener
    {
        /// <summary>
        /// Gets/sets the Interface Id
        /// </summary>
        [PrimaryKey]
        public Guid InterfaceId { get; set; }

        /// <summary>
        /// Gets/sets the Interface title
        /// </summary>
        public string InterfaceTitle { get; set; }

        /// <summary>
        /// Gets or sets the name of the database in case it's welrodex select but the db name may be custom
        /// </summary>
        /// <value>The name of the database.</value>
        public string InterfaceDbName { get; set; }

        /// <summary>
        /// Gets/sets the Interface source
        /// </summary>
        public string InterfaceSource { get; set; }

        /// <summary>
        /// Returns the WelrodexSharedUtilites.UrlToS3Key(InterfaceSource) if we ar using EMCMS
        /// </summary>
        /// <value>The EMCMS key.</value>
        [Ignore]
        public string EMCMSKey
        {
            get
            {
                return WelrodexShared.UrlToS3Key(InterfaceSource);
            }
        }

        AppConfiguration EMCMSConfiguration { get; set; }

        public override string DefaultTitleOverride { get { return this.InterfaceTitle; } }

        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            if (!string.IsNullOrEmpty(this.EMCMSKey))
            {
                await EMCMSOnClick(titleOverride, callingPage, SetComplete);
                return;
            }

            await LocalOnClick(onNavigation, SetComplete);
        }

        private async Task EMCMSOnClick(string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete)
        {
            if (!string.IsNullOrEmpty(this.EMCMSKey))
            {
                this.EMCMSConfiguration = this.EMCMSConfiguration ?? await AppConfigurationLib.GetAppConfigurationByS3Key(this.EMCMSKey) ?? new AppConfiguration
                {
                    FileKey = this.EMCMSKey,
                    InheritStyles = true,
                    ConfigurationIconPath = Forms.App.installer.Configuration.ConfigurationIconPath
                };

                if (!await new WebServices.EMCMSService().DownloadAdHocS3Object(this.EMCMSConfiguration, "content", titleOverride, callingPage))
                {
                    await SetComplete(false);
                    return;
                }
            }

            await SetComplete(true);

            //configure app
            Forms.App.LoadFullLoadingPage();
            await this.EMCMSConfiguration.Boot();

            Xamarin.Forms.Page page;
            if (UserSettings.TutorialViewedOnce || !ApplicationSettings.EnableTutorials)
            {
                if (ApplicationSettings.UseXamarinFormsInterface)
                {
                    //need to move to loading page
                    //loads category view page
                    //category on select calls next interface on select
                    //so, finally, we have to load the next category view page
                    Forms.App.LoadCompletePage(await Forms.App.GetMainInterfacePage());
                    return;
                }
                page = new MainInterfacePage();
            }
            else
            {
                page = new TutorialPage() { loadsMainViewOnExit = true };
            }

            Forms.App.LoadPage(page);
        }

        private async Task LocalOnClick(Func<ContentPage, Task> onNavigation, Func<bool, Task> SetComplete)
        {
            if (string.IsNullOrEmpty(this.InterfaceDbName))
            {
                throw new Exception("course db name cannot be empty for interface with interface id of " + this.InterfaceId);
            }

            bool wasUsingXFInterface = ApplicationSettings.UseXamarinFormsInterface;
            if (ApplicationSettings.UseMCM)
            {
                DataAccess.OverrideDatabaseFilePath(Path.Combine(Path.GetDirectoryName(DataAccess.DatabaseFilePath), this.InterfaceDbName));
            }
            else
            {
                //resetting DataAccess and then setting DB_NAME will force the db to open the correct course database on the next 
                //line of db Access
                await DataAccessAsync.ResetInstance();
                DataAccess.DB_NAME = this.InterfaceDbName;
                await DataAccess.InitDatabase();
            }

            //reset cache on setting lib
            ApplicationSettingLib.ResetCache();

            if (ApplicationSettings.WipeViewedContentOnStart)
            {
                await ViewedContentLib.ClearAllAsync();
                await QuestionnaireScoreLib.ClearAllAsync();
                await QuestionnaireAttemptStateLib.ClearAllAsync();
            }

            if ((await ApplicationSettings.GetAppTypeAsync()) != AppType.Course)
            {
                if (!ApplicationSettings.UseXamarinFormsInterface)
                {
                    HtmlResourcesHelper.currentCategoryViewFileName = "tempcache." + this.InterfaceId + ".htm";
                    await HtmlResourcesHelper.PrepareCategoryViews(Forms.App.installer.InstallLocation, HtmlResourcesHelper.currentCategoryViewFileName);
                }
            }

            //if using XF then it's easy, just CleanWebviewAndLoadComplete Page!-that is if it's not currently using the XF Interface..>
            if (ApplicationSettings.UseXamarinFormsInterface)
            {
                await SetComplete(true);

                Forms.App.LoadCompletePage(await Forms.App.GetMainInterfacePage());
                return;
            }

            //if it's currently using the XF interface, then, well.. just LoadActivity page... I mean optimize it using
            //Mainpage.GetNextPage, doesn't matter this is an edge case, that shouldn't happen, because typically you
            //CAN'T choose to use the XFInterface from multichoice manager menu.
            if (wasUsingXFInterface)
            {
                await SetComplete(true);
                Forms.App.LoadPage(new MainInterfacePage());
            }
            else
            {
                await SetComplete(true);
                await onNavigation(new MainInterfacePage());
            }
        }
    }
}
