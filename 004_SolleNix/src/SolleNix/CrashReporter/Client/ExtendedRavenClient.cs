/*
 * Exposes RavenClient's packet building and sending as separate public calls, so a caller builds a
 * packet from CrashInfo, then sends it.
 */
namespace SolleNix.CrashReporter.Client
{
    using SharpRaven;
    using SharpRaven.Data;
    using SharpRaven.Serialization;
    using SharpRaven.Utilities;

    public partial class ExtendedRavenClient : RavenClient
    {
        public JsonPacket CreateJsonPacket(CrashInfo crashInfo)
        {
            return CreateMessageJsonPacket(crashInfo);
        }

        public string Capture(JsonPacket jsonPacket)
        {
            return Send(jsonPacket);
        }
    }
}
