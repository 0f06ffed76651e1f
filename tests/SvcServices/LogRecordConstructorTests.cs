/*
 * Builds filtering-log records from DNS request messages with LogRecordConstructor, whose
 * protection settings and TLS-info cache are empty fakes. The Dns helper fills
 * DnsRequestProcessedEventArgs with a domain, a whitelist flag and optional rules, and wraps them
 * with a DNS upstream address. The test then checks the record type chosen for a blocking match, a
 * whitelist match and no match.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Commons.Model.FilteringLog;
using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
using Sollenix.Network.Messages;
using Sollenix.Service.FilteringLog;
using Sollenix.Service.Settings;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Network;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// The filtering log's records of DNS requests: a matched rule makes the record blocked, a whitelist
    /// answer makes it whitelisted, otherwise it is only processed.
    /// </summary>
    [TestFixture]
    public class LogRecordConstructorTests
    {
        [Test]
        public void DnsRequestsBecomeRecordsOfTheirOutcome()
        {
            var constructor = new LogRecordConstructor(new Fake<IProtectionSettingsService>().Object, new Fake<IOriginalTlsInfoDataCache>().Object);

            // The domain's trailing dot is trimmed in the record's Host, while the rule, filter id
            // 7 and the upstream are carried into the record.
            var blocked = constructor.CreateLogRecord(Dns("ads.example.com.", false, "||ads.example.com^"));
            Assert.AreEqual(LogRecordType.Blocked, blocked.LogRecordType);
            Assert.AreEqual("ads.example.com", blocked.Host);
            Assert.AreEqual("||ads.example.com^", blocked.Rule);
            Assert.AreEqual(7, blocked.FiredFilterId);
            Assert.AreEqual(ContentType.Dns, blocked.Type);
            Assert.AreEqual("https://dns.example/dns-query", blocked.DnsUpstream);

            // The whitelist flag with an exception rule gives Whitelisted rather than Blocked,
            // even though a rule is present.
            Assert.AreEqual(LogRecordType.Whitelisted, constructor.CreateLogRecord(Dns("example.com.", true, "@@||example.com^")).LogRecordType);
            // No rules and no whitelist flag.
            Assert.AreEqual(LogRecordType.Processed, constructor.CreateLogRecord(Dns("example.org.", false)).LogRecordType);
        }

        private static DnsRequestFilteredMessage Dns(string domain, bool whitelist, params string[] rules)
        {
            // Filter list id 7 is given whenever there is at least one rule, one id for any number
            // of rules, which is enough for the single-rule cases here.
            var args = new DnsRequestProcessedEventArgs
            {
                Domain = domain,
                Whitelist = whitelist,
                Rules = new List<string>(rules),
                FilterListIds = rules.Length > 0 ? new List<int> { 7 } : new List<int>(),
                Answer = "A 1.2.3.4\n",
            };
            return new DnsRequestFilteredMessage(null, args, "https://dns.example/dns-query");
        }
    }
}
