/*
 * Contract for reading the app's version and build numbers as strings, keeping callers independent
 * of how they are obtained.
 */
namespace WELRODEX.Abstractions
{
    public interface IAppVersionAndBuild
    {
        /// <summary>
        /// Gets the version number of the app.
        /// </summary>
        /// <returns>The version number.</returns>
        string GetVersionNumber();

        /// <summary>
        /// Gets the build number of the app.
        /// </summary>
        /// <returns>The build number.</returns>
        string GetBuildNumber();
    }
}
