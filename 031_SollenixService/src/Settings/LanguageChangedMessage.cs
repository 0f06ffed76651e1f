using TinyMessenger;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Published when the application language really changes, not on first set.
    /// </summary>
    public class LanguageChangedMessage : ITinyMessage
    {
        private readonly object sender;

        /// <summary>
        /// Sender of the message; optional
        /// </summary>
        public object Sender
        {
            // Never assigned, so always null.
            get { return this.sender; }
        }
    }
}
