using System;
using System.Collections.Generic;
using PCLStorage;
using WELRODEX.Utilities;
using WELRODEX.Settings;
using System.Threading.Tasks;
using System.IO;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class TutorialsViewModel
    {
        public TutorialsViewModel()
        {

        }


        /**
         * Default instance of the model for the core apps tutorials
         * */
        public static async Task<TutorialsViewModel> GetModelForCoreTutorials()
        {
            return await GetModelForSourceFolder(string.Empty);
        }

        /**
         * Instance of the model for the tutorials in the given source folder
         * */
        public static async Task<TutorialsViewModel> GetModelForSourceFolder(string sourceFolder)
        {
            TutorialsViewModel defaultModel = new TutorialsViewModel();

            await defaultModel.Init(sourceFolder);

            if(defaultModel.PhonePortraitSlides == null
                && defaultModel.PhoneLandscapeSlides == null
                && defaultModel.TabletPortraitSlides == null
                && defaultModel.TabletLandscapeSlides == null)
            {
                defaultModel.HasStaticSlides = false;
            }
            else
            {
                defaultModel.HasStaticSlides = true;
            }

            return defaultModel;
        }

        private async Task Init(string sourceFolder) {
            string tutorialResourcesPath = string.IsNullOrEmpty(sourceFolder) ? WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation, shouldAppendTrailingSlash: false) : sourceFolder;

            //based on our platform we may need to alter the tutorials path to include a
            //platform folder part

            string folderPart = string.Empty;
            string pathToPlatformFolder = string.Empty;
            IFolder platformFolder = null;

            //helper lambda, returns true if it succeeds.
            Func<string, Task<bool>> CheckPlatformFolderAndFixTutorialsPath = async (string currFolderPart) =>
            {
                folderPart = currFolderPart;
                pathToPlatformFolder = Path.Combine(tutorialResourcesPath, folderPart);
                platformFolder = await FileSystem.Current.GetFolderFromPathAsync(pathToPlatformFolder);

                if(platformFolder != null) {
                    tutorialResourcesPath = Path.Combine(tutorialResourcesPath, folderPart);
                    return true;
                } else {
                    return false;
                }
            };

            switch(Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.Android:
                    if(!await CheckPlatformFolderAndFixTutorialsPath("Android/")
                        && !await CheckPlatformFolderAndFixTutorialsPath("android/"))
                        await CheckPlatformFolderAndFixTutorialsPath("ANDROID/");
                    break;

                case Xamarin.Forms.Device.iOS:
                    if(!await CheckPlatformFolderAndFixTutorialsPath("iOS/")
                        && !await CheckPlatformFolderAndFixTutorialsPath("ios/"))
                        await CheckPlatformFolderAndFixTutorialsPath("IOS/");
                    break;
            }


            //assume a resource structure if not set
            string pathToPhonePortraitSlides = Path.Combine(tutorialResourcesPath, "phone/portrait/");
            string pathToPhoneLandscapeSlides = Path.Combine(tutorialResourcesPath, "phone/landscape/");
            string pathToTabletPortraitSlides = Path.Combine(tutorialResourcesPath, "tablet/portrait/");
            string pathToTabletLandscapeSlides = Path.Combine(tutorialResourcesPath, "tablet/landscape/");

            CloseButtonImagePath = Path.Combine(tutorialResourcesPath, "CloseButton.png");



            IFolder phonePortraitSlidesFolder = await FileSystem.Current.GetFolderFromPathAsync(pathToPhonePortraitSlides);
            IFolder phoneLandscapeSlidesFolder = await FileSystem.Current.GetFolderFromPathAsync(pathToPhoneLandscapeSlides);
            IFolder tabletPortraitSlidesFolder = await FileSystem.Current.GetFolderFromPathAsync(pathToTabletPortraitSlides);
            IFolder tabletLandscapeSlidesFolder = await FileSystem.Current.GetFolderFromPathAsync(pathToTabletLandscapeSlides);

            if(phonePortraitSlidesFolder != null) PhonePortraitSlides = await phonePortraitSlidesFolder.GetFilesAsync();
            else PhonePortraitSlides = null;

            if(phoneLandscapeSlidesFolder != null) PhoneLandscapeSlides = await phoneLandscapeSlidesFolder.GetFilesAsync();
            else PhoneLandscapeSlides = null;

            if(tabletPortraitSlidesFolder != null) TabletPortraitSlides = await tabletPortraitSlidesFolder.GetFilesAsync();
            else TabletPortraitSlides = null;

            if(tabletLandscapeSlidesFolder != null) TabletLandscapeSlides = await tabletLandscapeSlidesFolder.GetFilesAsync();
            else TabletLandscapeSlides = null;

        }

        /// <summary>
        /// The path to the global background image
        /// </summary>
        /// <value>Path to the global background image.</value>
        public string BackgroundImagePath
        {
            get;
            set;
        }

        /// <summary>
        /// true if slides were found for at least one tutorial display option
        /// </summary>
        /// <value>true if this instance has static slides; otherwise, false.</value>
        public bool HasStaticSlides
        {
            get;
            set;
        }

        /**
         * For each of the 4 instances of slides. The files at these paths we will display 
         * when this mode is active.
         * */
        public IList<IFile> PhoneLandscapeSlides
        {
            get;
            set;
        }

        public IList<IFile> PhonePortraitSlides
        {
            get;
            set;
        }

        public IList<IFile> TabletLandscapeSlides
        {
            get;
            set;
        }

        public IList<IFile> TabletPortraitSlides
        {
            get;
            set;
        }

        /**
         * The close button for viewing slides ... why is it part of this model? Well it's resolution dependent. So it makes sense
         * that this model is what knows where the image is.
         * */
        public string CloseButtonImagePath
        {
            get;
            set;
        }

        public List<string> ImagePathsPhonePortrait
        {
            get
            {
                return getImagePaths(PhonePortraitSlides);
            }
        }

        public List<string> ImagePathsPhoneLandscape
        {
            get
            {
                return getImagePaths(PhoneLandscapeSlides);
            }
        }

        public List<string> ImagePathsTabletPortrait
        {
            get
            {
                return getImagePaths(TabletPortraitSlides);
            }
        }

        public List<string> ImagePathsTabletLandscape
        {
            get
            {
                return getImagePaths(TabletLandscapeSlides);
            }
        }

        private List<string> getImagePaths(IList<IFile> slides)
        {
            List <string> paths = new List<string>();

            if(slides == null) return paths;

            foreach(IFile iFile in slides) paths.Add(iFile.Path);

            return paths;
        }

        public bool isPhone
        {
            get
            {
                return Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone;
            }
        }

    }
}
