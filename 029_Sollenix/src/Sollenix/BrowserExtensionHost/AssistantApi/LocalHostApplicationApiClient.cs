/*
 * Holds a client id that only the class itself can set, alongside connect and disconnect calls and
 * a connection-state flag.
 */
namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    public class LocalHostApplicationApiClient
    {
        private string _clientId;

        public string ClientId
        {
            get { return _clientId; }
            private set { _clientId = value; }
        }

        public void Connect()
        {
        }

        /// <summary>
        /// Both flags default to true, so calling Disconnect() with no arguments passes true for
        /// each.
        /// </summary>
        public void Disconnect(bool isWantStopFiltering = true, bool leaveServiceRunning = true)
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }
    }
}
