/*
 * Builds a CompaniesService from a preferences fake that answers GetCompanies and GetTrackers,
 * then looks up domains by exact match, by subdomain and through a tracker's domains. A company
 * with no url and a tracker whose company id is not among the companies are both included. The
 * lookups show that such entries are passed over without failing.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Companies;
using Sollenix.Service.Database;
using Sollenix.Tests.SvcFilter;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// The statistics' domain owners: CompaniesService maps each company's url domain and its trackers' domains
    /// to the company, read from the preferences; a subdomain finds its owner through the longest parent.
    /// </summary>
    [TestFixture]
    public class CompaniesTests
    {
        [Test]
        public void DomainsFindTheirOwningCompany()
        {
            var acme = new Company { Id = "acme", Name = "Acme", Url = "https://www.acme.com/about" };
            var preferences = new Fake<IPreferencesService>();
            preferences.Answers["GetCompanies"] = new List<Company> { acme, new Company { Id = "nourl" } };
            preferences.Answers["GetTrackers"] = new List<Tracker>
            {
                new Tracker { Id = "cdn", CompanyId = "acme", Domains = new List<string> { "acme-cdn.net" } },
                new Tracker { Id = "orphan", CompanyId = "gone", Domains = new List<string> { "orphan.net" } },
            };

            var companies = new CompaniesService(preferences.Object);

            Assert.AreSame(acme, companies.GetDomainOwner("acme.com"));
            // ads.acme.com is not in the map itself; it resolves through its parent acme.com.
            Assert.AreSame(acme, companies.GetDomainOwner("ads.acme.com"));
            // acme-cdn.net belongs to Acme through the tracker's CompanyId, and img.acme-cdn.net
            // then resolves through that parent.
            Assert.AreSame(acme, companies.GetDomainOwner("img.acme-cdn.net"));
            Assert.IsNull(companies.GetDomainOwner("orphan.net"), "a tracker of an unknown company is skipped");
            Assert.IsNull(companies.GetDomainOwner("example.org"));
            Assert.AreSame(acme, companies.GetCompanyByCompanyId("acme"));
        }
    }
}
