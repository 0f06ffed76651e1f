// Small working replacement for SharpRaven's utilities (not served): the Sentry authentication header.
namespace SharpRaven.Utilities
{
    using System;

    public static class PacketBuilder
    {
        public static string CreateAuthenticationHeader(Dsn dsn)
        {
            var timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            return "Sentry sentry_version=7, sentry_client=SharpRaven/2.4, sentry_timestamp=" + timestamp + ", sentry_key=" + dsn.PublicKey;
        }
    }
}
