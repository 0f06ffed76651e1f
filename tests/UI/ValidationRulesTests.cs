/*
 * Checks ValidationUtils and StringUtils.DeclOfNum directly with fixed inputs, each line one
 * accepted or rejected case. The IP tests pair the same address with the port flag set and unset,
 * showing that the flag alone decides whether a port suffix passes. The declension test feeds the
 * same three forms to several cultures.
 */
using System.Globalization;
using NUnit.Framework;
using SolleNix.Utils.Common;
using SolleNix.Utils.Rules;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The UI's validation rules (IP, host address, domain, e-mail, filter URL) and its number
    /// declension converters rest on these checks; the WPF rule classes themselves do not load
    /// under Mono.
    /// </summary>
    [TestFixture]
    public class ValidationRulesTests
    {
        [Test]
        public void IpChecksTakeAPortOnlyWhenAskedTo()
        {
            Assert.That(ValidationUtils.IsValidIpv4("192.168.0.1", false), Is.True);
            Assert.That(ValidationUtils.IsValidIpv4("192.168.0.1:53", false), Is.False);
            Assert.That(ValidationUtils.IsValidIpv4("192.168.0.1:53", true), Is.True);
            // Three octets are not a full IPv4 address.
            Assert.That(ValidationUtils.IsValidIpv4("192.168.1", false), Is.False);
            Assert.That(ValidationUtils.IsValidIpv6("2001:db8::1", false), Is.True);
            // A port on an IPv6 address passes in the bracketed form, and only when the port flag
            // is set.
            Assert.That(ValidationUtils.IsValidIpv6("[2001:db8::1]:853", true), Is.True);
            Assert.That(ValidationUtils.IsValidIpv6("[2001:db8::1]:853", false), Is.False);
            Assert.That(ValidationUtils.IsValidIp("10.0.0.1"), Is.True);
        }

        [Test]
        public void UrlsEmailsAndFilePathsAreTold()
        {
            // The domain rule passes bare host names through IsValidUrl.
            Assert.That(ValidationUtils.IsValidUrl("example.org"), Is.True);
            Assert.That(ValidationUtils.IsValidUrl("https://example.org/list.txt"), Is.True);
            // An ftp scheme is refused while https passes.
            Assert.That(ValidationUtils.IsValidUrl("ftp://example.org"), Is.False);
            Assert.That(ValidationUtils.IsValidUrl("not a host"), Is.False);
            Assert.That(ValidationUtils.IsValidUrlOrFilePath("https://example.org/list.txt"), Is.True);
            // An absolute directory path passes as a file path; a bare relative name does not.
            Assert.That(ValidationUtils.IsValidUrlOrFilePath(System.IO.Path.GetTempPath()), Is.True);
            Assert.That(ValidationUtils.IsValidUrlOrFilePath("list.txt"), Is.False);
            Assert.That(ValidationUtils.IsValidEmail("user@example.org"), Is.True);
            // An address whose host has no dot is refused.
            Assert.That(ValidationUtils.IsValidEmail("user@localhost"), Is.False);
        }

        [Test]
        public void DeclensionFollowsTheLanguage()
        {
            var forms = new[] { "one", "two", "five" };
            var russian = new CultureInfo("ru-RU");
            // Russian picks the form by the last digits: 21 takes the first form, 23 the second,
            // and 12, being in the teens, the third.
            Assert.That(StringUtils.DeclOfNum(21, russian, forms), Is.EqualTo("one"));
            Assert.That(StringUtils.DeclOfNum(23, russian, forms), Is.EqualTo("two"));
            Assert.That(StringUtils.DeclOfNum(12, russian, forms), Is.EqualTo("five"));
            Assert.That(StringUtils.DeclOfNum(1, CultureInfo.InvariantCulture, forms), Is.EqualTo("one"));
            // For English, 21 gets the third form, so the Russian rule is not applied; the
            // invariant culture with 1 still gets the first form.
            Assert.That(StringUtils.DeclOfNum(21, new CultureInfo("en-US"), forms), Is.EqualTo("five"));
        }
    }
}
