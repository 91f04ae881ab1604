/*
 * Runs the asynchronous delegate held in NativeOperations.BackgroundCachedAction on the intent
 * service's worker thread, blocking until it finishes, logging any exception under the service tag
 * and stopping the service whether it succeeded or failed.
 */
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

        protected override void OnHandleIntent(Intent intent)
        {
            // The delegate is read when the intent is handled, so whatever is cached at that
            // moment runs; a null delegate throws inside the try below and is logged.
            var action = NativeOperations.BackgroundCachedAction;

            try
            {
                // GetAwaiter().GetResult() blocks the worker thread and rethrows the task's own
                // exception rather than an AggregateException.
                action().GetAwaiter().GetResult();
            }
            catch(System.Exception ex)
            {
                Android.Util.Log.Error("BackgroundTaskIntentService", ex.ToString());
            }
            finally
            {
                StopSelf();
            }
        }
    }
}
