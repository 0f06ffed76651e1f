/*
 * Tests ComplementDomainService with a fixed public suffix list and a stored domains list answered
 * by the IDomainsListService fake. One test complements an empty list and expects the stored entry
 * plus its registrable parent. The other feeds hosts straight to GetRegistrableDomain, covering
 * multi-label suffixes, a trailing dot and inputs that have no registrable domain.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Database;
using Sollenix.Service.DomainModels;
using Sollenix.Tests.SvcFilter;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// ComplementDomainService: a domains list gets each stored entry's registrable parent (public suffixes from the
    /// preferences), and the statistics read a host's registrable domain through it.
    /// </summary>
    [TestFixture]
    public class ComplementDomainTests
    {
        private static ComplementDomainService Create(DomainsList stored)
        {
            var preferences = new Fake<IPreferencesService>();
            // Both uk and co.uk are listed, and github.io sits beside com, so the longest matching
            // suffix decides. For example, shop.example.co.uk gives example.co.uk, not co.uk.
            preferences.Answers["GetPublicSuffixes"] = new List<string> { "com", "uk", "co.uk", "github.io" };
            var lists = new Fake<IDomainsListService>();
            lists.Answers["GetDomainsList"] = stored;
            return new ComplementDomainService(lists.Object, preferences.Object);
        }

        [Test]
        public void ExclusionsGetTheirRegistrableParents()
        {
            var stored = new DomainsList { Enabled = true, Domains = { new Sollenix.Global.Model.Protobuf.Domain { Uid = "1", Name = "ads.example.com", Enabled = true } } };
            var service = Create(stored);

            // The list passed in has no domains. The result keeps its Uid and DomainsProxy, and
            // its domains come from the stored list the fake answers.
            var result = service.ComplementExclusions(new DomainsList { Enabled = true, Uid = "list", DomainsProxy = "proxy" }, DomainsListType.HttpsExclusions);

            CollectionAssert.AreEquivalent(new[] { "ads.example.com", "example.com" }, result.Domains.Select(d => d.Name));
            Assert.AreEqual("list", result.Uid);
            Assert.AreEqual("proxy", result.DomainsProxy);
        }

        [Test]
        public void RegistrableDomainFollowsThePublicSuffixes()
        {
            var service = Create(new DomainsList());

            // The trailing dot is dropped before matching. com is the suffix, so keeping one more
            // label gives example.com.
            Assert.AreEqual("example.com", service.GetRegistrableDomain("a.b.example.com."));
            Assert.AreEqual("example.co.uk", service.GetRegistrableDomain("shop.example.co.uk"));
            Assert.AreEqual("me.github.io", service.GetRegistrableDomain("www.me.github.io"));
            Assert.IsNull(service.GetRegistrableDomain("co.uk"), "a public suffix has no registrable domain");
            // A single label with no known suffix, and the empty string, both give null.
            Assert.IsNull(service.GetRegistrableDomain("localhost"));
            Assert.IsNull(service.GetRegistrableDomain(""));
        }
    }
}
