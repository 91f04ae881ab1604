// Stand-in for Google Play's licence verification library (not served here): no licensing server answers here and no key is held, so every check is refused and the licence check stays in force.
using Android.Content;
using LicenseVerificationLibrary.Policy;

namespace LicenseVerificationLibrary
{
    public enum PolicyResponse
    {
        Licensed = 0x0100,
        NotLicensed = 0x0231,
        Retry = 0x0123
    }

    public interface ILicenseCheckerCallback
    {
        void Allow(PolicyResponse response);

        void DontAllow(PolicyResponse response);
    }

    public class LicenseChecker : Java.Lang.Object
    {
        readonly IPolicy policy;

        public LicenseChecker(Context context, IPolicy policy, string encodedPublicKey)
        {
            this.policy = policy;
        }

        /// <summary>Asks for the licence: the answer is always "not licensed", on the main thread.</summary>
        public void CheckAccess(ILicenseCheckerCallback callback)
        {
            policy.ProcessServerResponse(PolicyResponse.NotLicensed);
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => callback.DontAllow(PolicyResponse.NotLicensed));
        }
    }
}

namespace LicenseVerificationLibrary.Policy
{
    public interface IPolicy
    {
        bool AllowAccess();

        void ProcessServerResponse(PolicyResponse response);
    }

    /// <summary>The policy of an app with expansion files: access only after a licensed answer, which never comes here.</summary>
    public class ApkExpansionPolicy : IPolicy
    {
        PolicyResponse lastResponse = PolicyResponse.Retry;

        public ApkExpansionPolicy(Context context)
        {
        }

        public enum ExpansionFileType
        {
            FileTypeMain = 0,
            FileTypePatch = 1
        }

        public bool AllowAccess() => lastResponse == PolicyResponse.Licensed;

        public void ProcessServerResponse(PolicyResponse response) => lastResponse = response;
    }
}
