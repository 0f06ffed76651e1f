/*
 * Declares a parameterless class with empty resolve, subscribe and unsubscribe hooks. It holds no
 * state and forwards nothing.
 */
namespace SolleNix.Sciter
{
    public class HttpsFilteringCallbackService
    {
        private void ResolveServices()
        {
        }

        private void SubscribeToEvents()
        {
        }

        private void UnsubscribeFromEvents()
        {
        }

        public HttpsFilteringCallbackService()
        {
        }
    }
}
