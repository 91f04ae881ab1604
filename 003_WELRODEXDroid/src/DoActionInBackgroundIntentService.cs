using Android.App;
using Android.Content;

namespace WELRODEX.Droid
{
    [Service]
    public class DoActionInBackgroundIntentService : IntentService
    {
        public DoActionInBackgroundIntentService() : base("BackgroundTaskIntentService")
        {
        }

        protected override async void OnHandleIntent(Intent intent)
        {
            var action = NativeOperations.BackgroundCachedAction;

            try
            {
                await action();
            }
            catch(System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                StopSelf();
            }
        }
    }
}
