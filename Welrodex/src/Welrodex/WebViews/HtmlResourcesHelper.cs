/*
 * Builds HTML pages with the Razor-style CategoryView and caches them as files through PCLStorage,
 * helps other code find its files, and picks background images. Every generator first checks
 * whether its target file exists and writes only when it is missing, so cached pages are never
 * refreshed here. WriteStringFileToFolderInLocalStorage is the single writer: it creates the
 * folder if needed and marks the file to skip iOS backup. InsertBaseTagOnHtmlPage adds a base tag
 * so relative links in a page resolve against Android assets or the given root path. The class
 * also holds static state: a counter that cannot go below zero and the current category view file
 * name.
 */
using WELRODEX.Forms;
using WELRODEX.WebViews.Constants;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using PCLStorage;
using WELRODEX.WebViews.RazorViews;

using HtmlAgilityPack;
using WELRODEX.Utilities;
using WELRODEX.Settings;
using WELRODEX.Data.Lib;

namespace WELRODEX.WebViews
{
    public class HtmlResourcesHelper
    {
        /// <summary>
        /// A private constructor prevents instances; every member is static.
        /// </summary>
        private HtmlResourcesHelper()
        {
        }

        public static async Task<string> WriteStringFileToFolderInLocalStorage(string file, string fileName, string targetFolder)
        {
            var folder = await FileSystem.Current.GetFolderFromPathAsync(targetFolder);

            // When the path lookup returns null, a folder is created under LocalStorage using the
            // same targetFolder string, with ReplaceExisting.
            if (folder == null)
                folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(targetFolder, CreationCollisionOption.ReplaceExisting);

            // OpenIfExists lets a repeated write reuse an existing file instead of failing on the
            // name collision.
            var htmlFile = await folder.CreateFileAsync(fileName, CreationCollisionOption.OpenIfExists);

            try
            {
                await htmlFile.WriteAllTextAsync(file);
            }
            catch (Exception)
            {
                throw;
            }

            // The skip-backup attribute is applied only after a successful write, and the file's
            // full path is returned to the caller.
            WelrodexShared.conditionals.SetSkipBackupAttrForIOS(htmlFile.Path);

            return htmlFile.Path;
        }

        public static async Task CreateAllCategoryPages(string targetFolderPath)
        {
            var categories = CategoryLib.GetCategories();

            foreach (var categoria in categories)
            {
                // Mutates each category before rendering, so the generated page shows only the
                // category's own content flag setting of false.
                categoria.RecursiveContent = false;

                // The category id and role id are joined with no separator, for example
                // "tempcache." + categoryId + roleId + ".htm", so each role gets its own cached
                // copy of every category.
                var htmlFileName = "tempcache." + categoria.CategoryId + UserSettings.CurrentlySelectedRoleId + ".htm";
               
                var folder = 
                    await FileSystem.Current.GetFolderFromPathAsync(targetFolderPath);

                var checkfile = await folder.CheckExistsAsync(htmlFileName);

                // An existing file, even one from an earlier render, is kept as is.
                if (checkfile == ExistenceCheckResult.NotFound)
                {
                    var html = new CategoryView() { Model = categoria }.GenerateString();
                    await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(html, htmlFileName, targetFolderPath);
                }
            }
        }

        /// <summary>
        /// Adds the base tag directly after the first exact, case-sensitive "&lt;head&gt;"; a page
        /// without it is returned unchanged. For example, "&lt;html&gt;&lt;head&gt;&lt;title&gt;"
        /// becomes "&lt;html&gt;&lt;head&gt;&lt;base href=... /&gt;&lt;title&gt;".
        /// </summary>
        public static string InsertBaseTagOnHtmlPage(string strPage, string strRootPath)
        {
            string baseref;
            string locRef;

            //
            // Insert a basetag into the html.  This will allow app to find
            // files including straight link path or relative paths like ../js/some_file.js
            // etc...
            //

            if (WelrodexShared.IsAndroid)
            {
                baseref = "<base href=\"file:///android_asset/html/WELRODEX/\" />"; // load all content off local assets
                locRef = @"<head>";
            }
            else
            {
                baseref = "<base href=\"file://" + strRootPath + "/\" />";  // load off the local file system (ios)
                locRef = @"<head>";
            }

            if (strPage.IndexOf(locRef) >= 0)
            {
                var posStart = strPage.IndexOf(locRef) + locRef.Length;

                strPage = strPage.Insert(posStart, baseref);
            }

            return strPage;
        }

        public static string GetSafeHtmlFileNameFromCategoryId(Guid gdCategoryId)
        {
            // Unlike the other cache names, no ".htm" extension is appended here.
            return "tempcache.contentShell_" + gdCategoryId;
        }

        private static int mp_activeNumberOfInterfaces = 0;
        public static int activeNumberOfInterfaces
        {
            get { return mp_activeNumberOfInterfaces; }
            // Negative values are clamped, so setting -1 stores 0 and extra decrements cannot push
            // the count below zero.
            set { mp_activeNumberOfInterfaces = value; if (mp_activeNumberOfInterfaces<0) { mp_activeNumberOfInterfaces = 0; } }
        }

        /// <summary>
        /// Its initial value matches the file name written by PrepareInitialCategoryViews.
        /// </summary>
        public static string currentCategoryViewFileName = "tempcache.MainContentPage.htm";

        public static async Task PrepareInitialCategoryViews(string strPageRootPath)
        {
            var fileName = "tempcache.MainContentPage.htm";

            await PrepareCategoryViews(strPageRootPath, fileName);
        }

        public static async Task PrepareCategoryViews(string targetFolderPath, string fileName)
        {
            var folder = await FileSystem.Current.GetFolderFromPathAsync(targetFolderPath);

            var checkfile = await folder.CheckExistsAsync(fileName);

            if (checkfile == ExistenceCheckResult.NotFound)
            {
                CategoryView cv;
                // In single-category mode, the first category from CategoryLib becomes the view's
                // model. Otherwise, or when there are no categories, a CategoryView with no model
                // is rendered.
                if (WELRODEX.Settings.ApplicationSettings.SingleCategory)
                {
                    var cats = (await WELRODEX.Data.Lib.CategoryLib.GetCategoriesAsync()).ToList();

                    if (cats != null && cats.Count > 0)
                    {
                        var cat = cats[0];
                        cv = new CategoryView() { Model = cat };
                    }
                    else
                        cv = new CategoryView();
                }
                else
                    cv = new CategoryView();

                var html = cv.GenerateString();
                await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(html, fileName, targetFolderPath);
            }
        }

        public static async Task<string> GetRandomBackgroundImageForRole(Guid roleId)
        {
            var role = RoleLib.GetRole(roleId);
            // A missing role or an empty folder setting falls back to the shared backgrounds
            // folder.
            if (role == null || string.IsNullOrEmpty(role.RoleBackgroundImageFolder))
            {
                return await GetRandomBackgroundImage();
            }

            // path is like ./backgrounds/... so strip off leadingDot
            var safeFolder = WelrodexShared.RemoveLeadingSlash(WelrodexShared.RemoveLeadingDot(role.RoleBackgroundImageFolder));
            // For example, "./backgrounds/roleA" becomes "/backgrounds/roleA" and then
            // "backgrounds/roleA". Removing the leading slash matters because Path.Combine drops
            // the install location when the second part is rooted.
            return await GetRandomImageFilePathInFolder(Path.Combine(Forms.App.installer.InstallLocation, safeFolder));
        }

        public static async Task<string> GetRandomBackgroundImage()
        {
            return await GetRandomImageFilePathInFolder(Path.Combine(Forms.App.installer.InstallLocation,"backgrounds/"));
        }

        public static async Task<string> GetRandomImageFilePathInFolder(string sourceFolder)
        {
            var folderPath = await FileSystem.Current.GetFolderFromPathAsync(sourceFolder);

            if (folderPath == null)
            {
                // The fallback is the bare name "bg.jpg", not a full path, whereas a found image
                // returns its full Path.
                return "bg.jpg"; // Default
            }

            IList<IFile> files = await folderPath.GetFilesAsync();

            if (files.Count == 0)
                return "bg.jpg"; // Default

            // Random.Next(n) yields 0 to n-1, so the index is always in range; with 3 files it
            // picks 0, 1 or 2.
            var randomFile = new Random().Next(files.Count);
            return files[randomFile].Path;
        }
    }
}
