// Small working replacement for SharpRaven's event data (not served): the packet, its parts and the
// factory that builds a packet from an event.
namespace SharpRaven.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public enum ErrorLevel
    {
        fatal, error, warning, info, debug,
        /// <summary>
        /// The capitalized names are extra aliases for the same values, added beside the lowercase
        /// names SharpRaven uses. With the camel case converter on JsonPacket.Level, both spellings
        /// are written as, for example, "error".
        /// </summary>
        Fatal = fatal, Error = error, Warning = warning, Info = info, Debug = debug
    }

    public class SentryUser
    {
        public SentryUser() { }

        public SentryUser(string username) { Username = username; }

        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("username")] public string Username { get; set; }
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("ip_address")] public string IpAddress { get; set; }
    }

    public class SentryMessage
    {
        public SentryMessage(string message) { Message = message; }

        public string Message { get; }

        public override string ToString() => Message;
    }

    public class SentryStackFrame
    {
        [JsonProperty("function")] public string Function { get; set; }
        [JsonProperty("module")] public string Module { get; set; }
    }

    public class SentryException
    {
        public SentryException() { }

        public SentryException(Exception exception)
        {
            if (exception == null) return;
            Type = exception.GetType().Name;
            Module = exception.GetType().Namespace;
            Value = exception.Message;
            var trace = new System.Diagnostics.StackTrace(exception, false);
            Frames = (trace.GetFrames() ?? new System.Diagnostics.StackFrame[0])
                .Where(f => f.GetMethod() != null)
                .Select(f => new SentryStackFrame { Function = f.GetMethod().Name, Module = f.GetMethod().DeclaringType?.FullName })
                .ToList();
        }

        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("value")] public string Value { get; set; }
        [JsonProperty("module")] public string Module { get; set; }
        /// <summary>
        /// The frames are written straight under "stacktrace" as a list. In the Sentry protocol,
        /// "stacktrace" is an object that holds a "frames" list.
        /// </summary>
        [JsonProperty("stacktrace")] public List<SentryStackFrame> Frames { get; set; }
    }

    public class Breadcrumb
    {
        public Breadcrumb(string category) { Category = category; Timestamp = DateTime.UtcNow; }

        [JsonProperty("category")] public string Category { get; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("timestamp")] public DateTime Timestamp { get; }
    }

    public class SentryEvent
    {
        public SentryEvent(Exception exception) { Exception = exception; Level = ErrorLevel.error; }

        public SentryEvent(SentryMessage message) { Message = message; Level = ErrorLevel.info; }

        public Exception Exception { get; }
        public SentryMessage Message { get; set; }
        public ErrorLevel Level { get; set; }
        public IDictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();
        public string[] Fingerprint { get; set; }
        public object Extra { get; set; }
    }

    public class JsonPacket
    {
        public JsonPacket(string project)
        {
            Project = project;
            EventID = Guid.NewGuid().ToString("N");
            TimeStamp = DateTime.UtcNow;
            Platform = "csharp";
            Level = ErrorLevel.error;
            ServerName = System.Environment.MachineName;
        }

        public JsonPacket(string project, string message) : this(project) { Message = message; }

        [JsonProperty("project")] public string Project { get; set; }
        [JsonProperty("event_id")] public string EventID { get; set; }
        [JsonIgnore] public string Id { get; set; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("timestamp")] public DateTime TimeStamp { get; set; }
        [JsonProperty("level")] [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter), typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))] public ErrorLevel Level { get; set; }
        [JsonProperty("logger")] public string Logger { get; set; }
        [JsonProperty("platform")] public string Platform { get; set; }
        [JsonProperty("release")] public string Release { get; set; }
        [JsonProperty("environment")] public string Environment { get; set; }
        [JsonProperty("server_name")] public string ServerName { get; set; }
        [JsonProperty("culture")] public string Culture { get; set; }
        [JsonProperty("tags")] public IDictionary<string, string> Tags { get; set; }
        [JsonProperty("extra")] public object Extra { get; set; }
        [JsonProperty("fingerprint")] public string[] Fingerprint { get; set; }
        [JsonProperty("user")] public SentryUser User { get; set; }
        [JsonProperty("exception")] public List<SentryException> Exceptions { get; set; }
        [JsonProperty("breadcrumbs")] public List<Breadcrumb> Breadcrumbs { get; set; }
    }

    public interface IJsonPacketFactory
    {
        JsonPacket Create(string project, SentryEvent @event);
    }

    public class JsonPacketFactory : IJsonPacketFactory
    {
        public JsonPacket Create(string project, SentryEvent @event)
        {
            var packet = new JsonPacket(project)
            {
                Message = @event.Message?.Message ?? @event.Exception?.Message,
                Level = @event.Level,
                Tags = @event.Tags,
                Fingerprint = @event.Fingerprint,
                Extra = @event.Extra
            };
            if (@event.Exception != null)
            {
                packet.Exceptions = new List<SentryException> { new SentryException(@event.Exception) };
            }

            return packet;
        }
    }

    public class CapturingEventArgs : EventArgs
    {
        public CapturingEventArgs(JsonPacket packet) { JsonPacket = packet; }

        public JsonPacket JsonPacket { get; }
    }

    public class SendingEventArgs : EventArgs
    {
        public SendingEventArgs(JsonPacket packet) { JsonPacket = packet; }

        public JsonPacket JsonPacket { get; }
    }
}
