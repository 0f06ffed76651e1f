using Google.Protobuf;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Log text of a protobuf message (ApplicationFactory logs the applications it adds).
    /// </summary>
    public static class MessageExtensions
    {
        /// <summary>
        /// The message as JSON, the form its ToString gives; null gives null.
        /// </summary>
        public static string ToPrettyString(this IMessage message)
        {
            return message == null ? null : JsonFormatter.Default.Format(message);
        }
    }
}
