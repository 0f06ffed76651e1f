// Small working replacement for the SharpRaven client (not served): it builds Sentry event packets and
// posts them as JSON to the store endpoint of the DSN's server. The setting SHARPRAVEN_SERVER_URL
// (environment), when set, replaces the DSN's scheme, host and port, so reports go to a stand-in server
// on this machine.
namespace SharpRaven
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using SharpRaven.Data;
    using SharpRaven.Serialization;
    using SharpRaven.Utilities;

    public class Dsn
    {
        public Dsn(string dsn)
        {
            var uri = new Uri(dsn);
            PublicKey = uri.UserInfo.Split(':')[0];
            ProjectID = uri.AbsolutePath.Trim('/');
            var path = ProjectID.LastIndexOf('/');
            var prefix = path < 0 ? string.Empty : "/" + ProjectID.Substring(0, path);
            ProjectID = ProjectID.Substring(path + 1);
            var server = Environment.GetEnvironmentVariable("SHARPRAVEN_SERVER_URL");
            var root = string.IsNullOrEmpty(server) ? uri.GetLeftPart(UriPartial.Authority) : server.TrimEnd('/');
            SentryUri = new Uri(root + prefix + "/api/" + ProjectID + "/store/");
        }

        public string PublicKey { get; }

        public string ProjectID { get; }

        public Uri SentryUri { get; }
    }

    public class RavenClient
    {
        /// <summary>The id of an event that has not been sent yet.</summary>
        public static readonly string EmptyId = Guid.Empty.ToString("N");

        /// <summary>Reads the DSN from the SENTRY_DSN setting (environment); without one nothing is sent.</summary>
        public RavenClient()
            : this(Environment.GetEnvironmentVariable("SENTRY_DSN"))
        {
        }

        public RavenClient(string dsn)
        {
            CurrentDsn = string.IsNullOrEmpty(dsn) ? null : new Dsn(dsn);
            JsonPacketFactory = new JsonPacketFactory();
            Timeout = TimeSpan.FromSeconds(5);
        }

        public Dsn CurrentDsn { get; set; }

        public IJsonPacketFactory JsonPacketFactory { get; }

        public TimeSpan Timeout { get; set; }

        public Action<Exception> ErrorOnCapture { get; set; }

        public Func<CapturingEventArgs, bool> BeforeSend { get; set; }

        public event EventHandler<SendingEventArgs> Sending;

        /// <summary>Builds a packet from the event and sends it; returns the event id, or null on failure.</summary>
        public string Capture(SentryEvent sentryEvent)
        {
            if (CurrentDsn == null) return null;
            return Send(JsonPacketFactory.Create(CurrentDsn.ProjectID, sentryEvent));
        }

        protected virtual string Send(JsonPacket packet)
        {
            try
            {
                if (CurrentDsn == null)
                {
                    throw new InvalidOperationException("No DSN is set, the packet cannot be sent.");
                }

                packet.Project = CurrentDsn.ProjectID;
                var body = Encoding.UTF8.GetBytes(JsonPacketSerializer.Serialize(packet));
                var request = (HttpWebRequest)WebRequest.Create(CurrentDsn.SentryUri);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Timeout = (int)Timeout.TotalMilliseconds;
                request.Headers.Add("X-Sentry-Auth", PacketBuilder.CreateAuthenticationHeader(CurrentDsn));
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var id = JsonPacketSerializer.ReadId(reader.ReadToEnd());
                    return id ?? packet.EventID;
                }
            }
            catch (Exception ex)
            {
                ErrorOnCapture?.Invoke(ex);
                return null;
            }
        }

        /// <summary>Clears the breadcrumbs gathered for the last event.</summary>
        public void RestartTrails()
        {
            Breadcrumbs = null;
        }

        protected System.Collections.Generic.List<Breadcrumb> Breadcrumbs { get; set; }

        /// <summary>Returns true when a BeforeSend handler cancels the capture.</summary>
        protected bool OnCapturingEvent(CapturingEventArgs args)
        {
            return BeforeSend != null && BeforeSend(args);
        }

        protected void OnSendingEvent(SendingEventArgs args)
        {
            Sending?.Invoke(this, args);
        }

        /// <summary>Fills what the packet must carry before it goes out.</summary>
        protected void IncludeCheck(JsonPacket packet)
        {
            if (CurrentDsn != null && string.IsNullOrEmpty(packet.Project)) packet.Project = CurrentDsn.ProjectID;
            if (packet.TimeStamp == default(DateTime)) packet.TimeStamp = DateTime.UtcNow;
        }
    }
}
