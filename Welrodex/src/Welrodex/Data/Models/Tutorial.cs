/*
 * Holds one tutorial row with its target, viewed flag, resource folder and type string. Type maps
 * the stored string to the TutorialType enum. UpdateAsync writes the current fields back through
 * TutorialLib.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using SQLite;
using System;
using System.Threading.Tasks;

namespace WELRODEX.Data.Models
{
    public class Tutorial
    {
        [PrimaryKey]
        public Guid TutorialId { get; set; }
        public string TutorialTarget { get; set; }
        public bool TutorialIsViewed { get; set; }
        public string TutorialResourceFolderPath { get; set; }
        public string TutorialType { get; set; }

        [Ignore]
        public WebViews.RazorViews.Models.TutorialsViewModel TutorialsViewModel { get; set; }
        [Ignore]
        public bool loadsMainViewOnExit { get; set; }

        // What is the type of tutorial this is (videos or slides)
        // Videos must be an mp4 or youtube url
        // Slicdes must be a directory of png files to show as the images for the swipable tutorial
        public Data.Models.TutorialType Type
        {
            get
            {
                // Matching is exact and case-sensitive: "Videos" gives Videos, while null,
                // lowercase "slides" or any other value gives Slides.
                switch (TutorialType)
                {
                    case "Slides":
                        return Data.Models.TutorialType.Slides;
                    case "Videos":
                        return Data.Models.TutorialType.Videos;
                    case "PageSwipe":
                        return Data.Models.TutorialType.PageSwipe;
                    default:
                        return Data.Models.TutorialType.Slides;
                }
            }
        }


        /// <summary>
        /// Updates a tutorial asynchrounsly
        /// </summary>
        /// <returns></returns>
        public async Task UpdateAsync()
        {
            await TutorialLib.UpdateTutorialAsync(this);
        }


        /// <summary>
        /// The relative path to the image to be used as the button in the toolbar
        /// </summary>
        public string ToolbarItemIconPath
        {
            // The icon comes from DynamicStyles rather than from this row, so every tutorial shows
            // the same icon.
            get { return WelrodexShared.RelativePathToFullPath(DynamicStyles.TutorialsNavMenuButtonIcon, true); }
        }
        
        /// <summary>
        /// Gets the full file path to the resource folder pointed at by the TutorialResourceFolderPath
        /// </summary>
        public string ResourceFolderFullPath
        {
            // Resolved from TutorialResourceFolderPath again on every read.
            get { return WelrodexShared.RelativePathToFullPath(TutorialResourceFolderPath); }
        }
    }
}
