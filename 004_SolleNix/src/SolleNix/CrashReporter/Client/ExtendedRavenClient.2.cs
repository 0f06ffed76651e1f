/*
 * Builds the Sentry message event for a crash report: the crash message becomes the event text,
 * level, id and time fall back when missing or unparseable, and logger, platform, release, tags,
 * extra and user are copied from the stored attributes as they are.
 */
namespace SolleNix.CrashReporter.Client
{
    using System;
    using System.Globalization;
    using SharpRaven.Data;

    public partial class ExtendedRavenClient
    {
        public ExtendedRavenClient(string dsn)
            : base(dsn)
        {
        }

        /// <summary>
        /// A message event carrying the crash attributes; the e-mail the user typed replaces the
        /// configured one.
        /// </summary>
        private JsonPacket CreateMessageJsonPacket(CrashInfo crashInfo)
        {
            if (crashInfo == null)
            {
                throw new ArgumentNullException(nameof(crashInfo));
            }

            // Null attributes are replaced by an empty object so the reads below need no null
            // checks.
            var attributes = crashInfo.CrashAttributes ?? new CrashAttributes();
            var packet = JsonPacketFactory.Create(CurrentDsn?.ProjectID, new SentryEvent(new SentryMessage(crashInfo.Message)));
            ErrorLevel level;
            // The level name is matched ignoring case, e.g. "Warning" gives ErrorLevel.warning; an
            // unknown or null name gives error.
            packet.Level = Enum.TryParse(attributes.Level, true, out level) ? level : ErrorLevel.error;
            if (!string.IsNullOrEmpty(attributes.EventId) && attributes.EventId != EmptyId)
            {
                packet.EventID = attributes.EventId;
            }

            DateTime timestamp;
            // Parsed with the invariant culture; a timestamp that fails to parse leaves the
            // packet's own time in place.
            if (DateTime.TryParse(attributes.Timestamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out timestamp))
            {
                packet.TimeStamp = timestamp;
            }

            packet.Logger = attributes.Logger;
            packet.Platform = attributes.Platform;
            packet.Release = attributes.Release;
            packet.ServerName = attributes.ServerName;
            packet.Tags = attributes.Tags;
            packet.Extra = attributes.Extra;
            packet.User = attributes.User;
            // The typed e-mail is applied only when the attributes carry a user object; none is
            // created for it.
            if (packet.User != null && !string.IsNullOrEmpty(crashInfo.Email))
            {
                packet.User.Email = crashInfo.Email;
            }

            return packet;
        }
    }
}
