/*
 * Turns a CrashInfo into a Sentry JSON packet and sends it through the Raven client.
 * CreateJsonPacket builds a packet from the crash's exception and then overwrites its fields with
 * the recorded attributes. Capture sends a prepared packet and then calls RestartTrails, so
 * callers pass the result of the first to the second.
 */
using System;

using Sollenix.Commons.Crash;

using SharpRaven;
using SharpRaven.Data;

namespace Sollenix.Service.CrashReport
{
    public partial class ExtendedRavenClient : RavenClient
    {
        public JsonPacket CreateJsonPacket(CrashInfo crashInfo)
        {
            if (crashInfo == null)
            {
                throw new ArgumentNullException("crashInfo");
            }

            var sentryEvent = new SentryEvent(crashInfo.Exception);
            var packet = this.JsonPacketFactory.Create(this.CurrentDsn.ProjectID, sentryEvent);
            
            packet.EventID = crashInfo.Attributes.EventId;
            packet.Level = ErrorLevel.Error;
            
            packet.Platform = crashInfo.Attributes.Platform;
            packet.Release = crashInfo.Attributes.Release;
            packet.Logger = crashInfo.Attributes.Logger;
            packet.User = crashInfo.Attributes.User;

            // DateTime.Parse uses the current culture and throws on a null or malformed timestamp,
            // so a bad attribute aborts packet creation.
            packet.TimeStamp = DateTime.Parse(crashInfo.Attributes.Timestamp);
            packet.Tags = crashInfo.Attributes.Tags;
            packet.Extra = crashInfo.Attributes.Extra;
            
            // Replaces whatever exception list the factory produced with the single stored
            // SentryException.
            packet.Exceptions = new System.Collections.Generic.List<SentryException>
            {
                crashInfo.SentryException
            };
            
            return packet;
        }

        public string Capture(JsonPacket jsonPacket)
        {
            if (jsonPacket == null)
            {
                throw new ArgumentNullException("jsonPacket");
            }

            var packetId = this.Send(jsonPacket);

            // RestartTrails runs only after Send returns; if Send throws, it is skipped.
            this.RestartTrails();

            return packetId;
        }
    }
}
