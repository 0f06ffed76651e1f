/*
 * NUnit tests for the ProxyUtils helpers. They cover generating a CA certificate and key,
 * validating certificate-and-key pairs, and reading a certificate back from its PEM text. They
 * also check filter-rule syntax, taking a host down to its base domain, and building and parsing
 * whitelist rules. Each test calls ProxyUtils directly with fixed inputs and compares the result
 * with an expected value or status.
 */
using System;
using System.Collections.Generic;
using Sollenix.Core.AGApi;
using NUnit.Framework;
using Sollenix.Core.Utils;
using Sollenix.Core.Api.Certificate;

namespace Sollenix.Core.Tests.Helpers
{
    [TestFixture]
    public class TestProxyUtils
    {
        [Test]
        public void TestGenerateCACertificate()
        {
            // An empty certificate name must be rejected with ArgumentException before anything is
            // generated.
            Assert.Throws<ArgumentException>(() => ProxyUtils.GenerateCACertificate(string.Empty));

            var cert = ProxyUtils.GenerateCACertificate("test certificate");
            Assert.AreNotEqual(cert.RootCertificate, 0);
            Assert.AreNotEqual(cert.RootCertificateKey, 0);
            Assert.NotNull(cert.Pem);
            Assert.AreNotEqual(cert.Pem, string.Empty);
        }

        [Test]
        public void TestValidateCACertificate()
        {
            var cert = ProxyUtils.GenerateCACertificate("test certificate");
            Assert.AreNotEqual(cert.RootCertificate, 0);
            Assert.AreNotEqual(cert.RootCertificateKey, 0);
            Assert.NotNull(cert.Pem);
            Assert.AreNotEqual(cert.Pem, string.Empty);

            // valid certificate and key
            var ret = ProxyUtils.ValidateCACertAndKey(cert.RootCertificate, cert.RootCertificateKey);
            Assert.AreEqual(ret, AGWinProxyUtilsApi.AGPUCAValidationStatus.CA_VALIDATION_STATUS_OK);

            // invalid certificate
            var temp = cert.RootCertificate[0];
            cert.RootCertificate[0] = 0xFF;
            ret = ProxyUtils.ValidateCACertAndKey(cert.RootCertificate, cert.RootCertificateKey);
            Assert.AreEqual(ret, AGWinProxyUtilsApi.AGPUCAValidationStatus.CA_VALIDATION_STATUS_NO_CERTIFICATE);
            cert.RootCertificate[0] = temp;

            // invalid key
            cert.RootCertificateKey[0] = 0xFF;
            ret = ProxyUtils.ValidateCACertAndKey(cert.RootCertificate, cert.RootCertificateKey);
            Assert.AreEqual(ret, AGWinProxyUtilsApi.AGPUCAValidationStatus.CA_VALIDATION_STATUS_NO_KEY);

            // valid certificate and key, but they don't match
            var cert2 = ProxyUtils.GenerateCACertificate("test certificate");
            ret = ProxyUtils.ValidateCACertAndKey(cert.RootCertificate, cert2.RootCertificateKey);
            Assert.AreEqual(ret, AGWinProxyUtilsApi.AGPUCAValidationStatus.CA_VALIDATION_STATUS_CERT_KEY_MISMATCH);
        }

        [Test]
        public void TestReadCACertificate()
        {
            // Empty PEM input must be rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ProxyUtils.ReadCACertificate(string.Empty, string.Empty));

            var cert = ProxyUtils.GenerateCACertificate("test certificate");
            Assert.NotNull(cert.Pem);
            Assert.AreNotEqual(cert.Pem, string.Empty);

            // The PEM text from a generated certificate, read back with an empty second argument,
            // must give a certificate, a key and a non-empty PEM again.
            var cert2 = ProxyUtils.ReadCACertificate(cert.Pem, string.Empty);
            Assert.AreNotEqual(cert2.RootCertificate, 0);
            Assert.AreNotEqual(cert2.RootCertificateKey, 0);
            Assert.NotNull(cert2.Pem);
            Assert.AreNotEqual(cert2.Pem, string.Empty);
        }

        [Test]
        public void TesRuleValidation()
        {
            // Maps each rule text to whether IsRuleValid must accept it. For example, "$replace="
            // is accepted but "$rreplace=" is not, and "$cookie,content" is rejected while
            // "$cookie=/…/,important" is accepted.
            Dictionary<string, bool> testRules = new Dictionary<string, bool>
                {
                    {"##.ad", true},
                    {"#@#.ad", true},
                    {"#?#.ad", true},
                    {"##.ad:style(background-color:red)", true},
                    {"#$#body {background-color:red}", true},
                    {"#$##adblock {background-color:red}", true},
                    {"||blabla.com", true},
                    {"@@||blabla.com", true},
                    {"||blabla.com$replace=/foo/bar/", true},
                    {"||blabla.com$rreplace=/foo/bar/", false},
                    {"example.org$$script[data-src=\"banner\"]", true},
                    {"||example.org^$third-party", true},
                    {"||example.org", true},
                    {"||example.org/example.html", true},
                    {"@@||example.org^$content", true},
                    {"@@||example.org^$cookie,content", false},
                    {"@@||example.org^$cookie=/__utm[a-z]/,important", true},
                    {"@@||example.org^$csp,important", true},
                    {"@@||example.org/example.html", true},
                };

            foreach (var rule in testRules)
            {
                Console.WriteLine("Rule: {0}", rule.Key);
                // The rule is printed first, so a failing assertion can be traced to its entry in
                // the dictionary.
                Assert.AreEqual(rule.Value, ProxyUtils.IsRuleValid(rule.Key));
            }
        }

        [Test]
        public void TestGetTld1Domain()
        {
            // Both hosts, one and two labels deeper, must reduce to the same "foo.bas.it". For
            // example, "bbb.aaa.foo.bas.it" keeps only its last three labels here.
            string rootDomain = "foo.bas.it";
            string[] subdomains = new string[]
                {
                    "aaa.foo.bas.it",
                    "bbb.aaa.foo.bas.it"
                };

            foreach (string host in subdomains)
            {
                string got = ProxyUtils.GetTld1Domain(host);
                Console.WriteLine("host: {0}", host);
                Assert.AreEqual(rootDomain, got);
            }
        }

        [Test]
        public void TestGetWhitelistRuleDomain()
        {
            // GetWhitelistRuleDomain must pull out the part between "@@||" and "^".
            // BasicWhitelistRuleWithDomain must rebuild exactly this text, so
            // "^$important,document" is the form it has to produce.
            string rule = "@@||yandex.ru^$important,document";
            string domain = "yandex.ru";
            
            string whitelistRuleDomain = ProxyUtils.GetWhitelistRuleDomain(rule);
            Console.WriteLine("whitelistRuleDomain: {0}", whitelistRuleDomain);
            Assert.AreEqual(domain, whitelistRuleDomain);

            String calcRuleText = ProxyUtils.BasicWhitelistRuleWithDomain(domain);
            Console.WriteLine("calcRuleText: {0}", calcRuleText);
            Assert.AreEqual(rule, calcRuleText);
        }

        [Test]
        public void TestInvalidGetTld1Domain()
        {
            // A host without a dot, one ending in a lone dot, null and the empty string must all
            // yield null or empty rather than a domain.
            string[] hosts = new string[]
                {
                    "aaafoobasit",
                    "aaafoobasit.",
                    null,
                    String.Empty
                };

            foreach (string host in hosts)
            {
                Console.WriteLine("invalid host: {0}", host);
                string got = ProxyUtils.GetTld1Domain(host);
                Assert.IsTrue(string.IsNullOrEmpty(got));
            }
        }
    }
}
