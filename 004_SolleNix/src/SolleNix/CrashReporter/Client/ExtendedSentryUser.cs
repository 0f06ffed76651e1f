/*
 * Derives from SharpRaven's SentryUser and adds no members of its own.
 */
namespace SolleNix.CrashReporter.Client
{
    using SharpRaven.Data;
    using Newtonsoft.Json;
    using System.Windows.Forms;

    public class ExtendedSentryUser : SentryUser
    {
    }
}
