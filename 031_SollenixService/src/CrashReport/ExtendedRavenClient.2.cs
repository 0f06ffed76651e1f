/*
 * Turns a stored CrashInfo into a Sentry JsonPacket and sends it. CreateJsonPacket has the factory
 * build a packet from the crash's exception, then overwrites its fields with the saved attributes.
 * Capture sends any packet and then restarts trails.
 */
using System;
using System.Collections.Generic;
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
            var jsonPacket = JsonPacketFactory.Create(CurrentDsn.ProjectID, sentryEvent);
            // Replaces the exception list built from the live exception with the one saved in the
            // crash info.
            jsonPacket.Exceptions = new List<SentryException> { crashInfo.SentryException };
            jsonPacket.EventID = crashInfo.Attributes.EventId;
            jsonPacket.Logger = crashInfo.Attributes.Logger;
            // Always Error for every crash packet.
            jsonPacket.Level = ErrorLevel.Error;
            jsonPacket.Platform = crashInfo.Attributes.Platform;
            jsonPacket.Release = crashInfo.Attributes.Release;
            // DateTime.Parse throws FormatException if the stored timestamp text is not a
            // recognizable date.
            jsonPacket.TimeStamp = DateTime.Parse(crashInfo.Attributes.Timestamp);
            jsonPacket.Tags = crashInfo.Attributes.Tags;
            jsonPacket.Extra = crashInfo.Attributes.Extra;
            jsonPacket.User = crashInfo.Attributes.User;
            return jsonPacket;
        }

        public string Capture(JsonPacket jsonPacket)
        {
            if (jsonPacket == null)
            {
                throw new ArgumentNullException("jsonPacket");
            }
            string result = Send(jsonPacket);
            // Skipped if Send throws, because the exception leaves the method first.
            RestartTrails();
            return result;
        }
    }
}
