using System;
using System.Collections.Generic;
using SharpRaven;
using SharpRaven.Data;

namespace Sollenix.Burn.Crash
{
    public class ExtendedRavenClient : RavenClient
    {
        /// <summary>
        /// The message packet.
        /// </summary>
        private readonly IJsonPacketFactory m_JsonPacketFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedRavenClient"/> class
        /// </summary>
        /// <param name="dsn">The DSN.</param>
        public ExtendedRavenClient(string dsn)
            : base(dsn)
        {
            m_JsonPacketFactory = new JsonPacketFactory();
        }

        /// <summary>
        /// Create a JsonPacket for sending to Sentry
        /// </summary>
        /// <param name="crashInfo">CrashInfo object.</param>
        /// <returns>Json packet.</returns>
        public JsonPacket CreateJsonPacket(CrashInfo crashInfo)
        {
            if (crashInfo == null)
            {
                throw new ArgumentNullException("crashInfo");
            }

            var sentryEvent = new SentryEvent(crashInfo.Exception);

            if (!string.IsNullOrEmpty(crashInfo.Message))
            {
                sentryEvent.Message = new SentryMessage(crashInfo.Message);
            }

            var packet = m_JsonPacketFactory.Create(CurrentDsn.ProjectID, sentryEvent);
            packet.Exceptions = new List<SentryException> { new SentryException(crashInfo.Exception) };
            packet.EventID = crashInfo.EventId;
            packet.Logger = crashInfo.Logger;
            packet.Level = ErrorLevel.error;
            packet.Platform = crashInfo.Platform;
            packet.Release = crashInfo.Release;
            packet.TimeStamp = DateTime.Parse(crashInfo.Timestamp);
            packet.Tags = crashInfo.Tags;
            packet.Fingerprint = crashInfo.Fingerprint;
            packet.Extra = crashInfo.Extra;
            packet.User = crashInfo.User;
            
            return packet;
        }

        /// <summary>
        /// Sends the packet and returns the sentry service response.
        /// </summary>
        /// <param name="jsonPacket">Json packet.</param>
        /// <returns>Сообщение, которое возвращает сервис Sentry</returns>
        public string Capture(JsonPacket jsonPacket)
        {
            if (jsonPacket == null)
            {
                throw new ArgumentNullException("jsonPacket");
            }

            var result = Send(jsonPacket);
            RestartTrails();
            return result;
        }
    }
}
