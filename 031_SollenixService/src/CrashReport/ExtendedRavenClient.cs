/*
 * Builds Sentry events from crash data and readies them for sending. CreateJsonPacket turns a
 * CrashInfo into an error-level packet. Capture then clears the packet's Id and lets capturing
 * handlers veto the event. If not vetoed, it fills Extra with the exceptions and culture, assigns
 * a fresh Id and raises the sending event. A packet is created first and then passed to Capture.
 */
namespace Sollenix.Service.CrashReport
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons.Crash;

    using SharpRaven;
    using SharpRaven.Data;

    public class ExtendedRavenClient : RavenClient
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "reviewed")]
        public JsonPacket CreateJsonPacket(CrashInfo crashInfo)
        {
            // Level is always Error and Environment carries the version string. There is no null
            // check, so a null crashInfo fails here with a NullReferenceException.
            var jsonPacket = new JsonPacket(crashInfo.ServiceName, crashInfo.ExceptionMessage)
                   {
                       Environment =
                           crashInfo.SollenixVersion,
                       Level =
                           ErrorLevel.Error,
                       Culture =
                           crashInfo
                           .
                           SystemCulture,
                       Breadcrumbs =
                           crashInfo
                           .
                           Breadcrumbs
                   };

            return jsonPacket;
        }

        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "reviewed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "reviewed")]
        public string Capture(JsonPacket jsonPacket)
        {
            if (jsonPacket == null)
            {
                throw new ArgumentNullException("jsonPacket");
            }

            // The Id stays null until the end. When OnCapturingEvent returns true, the packet
            // leaves without an Id and Capture returns null.
            jsonPacket.Id = null;

            if (this.OnCapturingEvent(new CapturingEventArgs(jsonPacket)))
            {
                return null;
            }

            this.IncludeCheck(jsonPacket);

            // Extra is replaced rather than merged, so any entries set on the packet earlier are
            // dropped.
            jsonPacket.Extra = new Dictionary<string, object>
            {
                {
                    "stacktrace",
                    jsonPacket.
                    Exceptions
                },
                {
                    "culture",
                    jsonPacket
                    .Culture
                }
            };

            // A 36-character GUID string loses its four dashes, leaving 32 lowercase hex
            // characters that become the returned event Id.
            jsonPacket.Id = Guid.NewGuid()
                                .ToString()
                                .Replace(
                                    "-",
                                    string
                                        .Empty)
                                .ToLowerInvariant();
            // The sending event is raised only after the Id is assigned, so its handlers see the
            // same Id that Capture returns.
            this.OnSendingEvent(new SendingEventArgs(jsonPacket));

            return jsonPacket.Id;
        }
    }
}
