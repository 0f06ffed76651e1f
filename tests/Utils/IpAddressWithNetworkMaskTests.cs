/*
 * Tests IpAddressWithNetworkMask parsing of CIDR text and of an address with a separate mask.
 */
using NUnit.Framework;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class IpAddressWithNetworkMaskTests
    {
        [Test]
        public void CidrAndAddressWithMaskParseToTheSameNetwork()
        {
            Assert.IsTrue(IpAddressWithNetworkMask.TryParse("192.168.10.0/20", out var fromCidr));
            // Prefix /20 sets 8 + 8 + 4 bits, giving 255.255.240.0.
            Assert.AreEqual("255.255.240.0", fromCidr.NetworkMask.ToString());
            // The same network given as an address and an explicit mask must compare equal.
            Assert.IsTrue(IpAddressWithNetworkMask.TryParse("192.168.10.0", "255.255.240.0", out var fromMask));
            Assert.AreEqual(fromCidr, fromMask);
        }

        [Test]
        public void PrefixLengthFollowsTheAddressFamily()
        {
            Assert.IsTrue(IpAddressWithNetworkMask.TryParse("2001:db8::/64", out var v6));
            // Prefix /64 on IPv6 sets four full 16-bit groups.
            Assert.AreEqual("ffff:ffff:ffff:ffff::", v6.NetworkMask.ToString());
            // Prefix 64 exceeds IPv4's 32 bits, and a zero prefix is rejected as well.
            Assert.IsFalse(IpAddressWithNetworkMask.TryParse("10.0.0.0/64", out _));
            Assert.IsFalse(IpAddressWithNetworkMask.TryParse("10.0.0.0/0", out _));
        }

        /// <summary>
        /// Null, no prefix, two prefixes, a non-address and a non-numeric prefix must all fail with
        /// a null result.
        /// </summary>
        [TestCase(null)]
        [TestCase("10.0.0.0")]
        [TestCase("10.0.0.0/8/8")]
        [TestCase("not.an.ip/8")]
        [TestCase("10.0.0.0/x")]
        public void MalformedCidrIsRejected(string cidr)
        {
            Assert.IsFalse(IpAddressWithNetworkMask.TryParse(cidr, out var parsed));
            Assert.IsNull(parsed);
        }
    }
}
