using System;
using NUnit.Framework;
using Sollenix.Service.Crlite;
using Sollenix.Service.Safebrowsing;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The safebrowsing and CRLite maintainers (BaseMaintainerService): an update asked for before the
    /// maintainer is set up fails, naming the maintainer, instead of reaching the native core.
    /// </summary>
    [TestFixture]
    public class MaintainerServiceTests
    {
        [Test]
        public void UpdateBeforeInitFailsWithTheMaintainersName()
        {
            var safebrowsing = new SafebrowsingService();
            Assert.IsFalse(safebrowsing.IsInitialized);
            var ex = Assert.Throws<InvalidOperationException>(() => safebrowsing.PerformUpdate(out _));
            StringAssert.StartsWith("Safebrowsing maintainer", ex.Message);

            var crlite = new CrliteService();
            Assert.IsFalse(crlite.IsInitialized);
            Assert.Throws<InvalidOperationException>(() => crlite.PerformUpdate(out _));
        }
    }
}
