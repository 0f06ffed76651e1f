/*
 * Exercises DomainsListService with faked preferences and communication services. The export reads
 * the list from the GetDomainsList answer. That answer is then cleared, so the import cannot read
 * the list back from preferences and has to build its result from the file. The saved list, its
 * type and the single Publish are read from the fakes' call logs, and a second test checks the
 * filter ids for two list types.
 */
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Database;
using Sollenix.Service.DomainModels;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Client;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// DomainsListService: a list exported to a file comes back through import into the preferences, and each list's
    /// rules run under the domains-lists filter id of its type.
    /// </summary>
    [TestFixture]
    public class DomainsListServiceTests
    {
        [Test]
        public void ExportedListIsImportedIntoTheRequestedList()
        {
            var preferences = new Fake<IPreferencesService>();
            preferences.Answers["GetDomainsList"] = new DomainsList { Enabled = true, Domains = { new Sollenix.Global.Model.Protobuf.Domain { Uid = "1", Name = "example.org", Enabled = true } } };
            var communication = new Fake<ICommunicationService>();
            var service = new DomainsListService(preferences.Object, communication.Object);
            // GetRandomFileName only makes a name; the file exists once the export writes it.
            var path = Path.Combine(Path.GetTempPath(), "domains-" + Path.GetRandomFileName());

            try
            {
                service.ExportDomainsList(path, DomainsListType.AdblockingAllowList);
                preferences.Answers["GetDomainsList"] = null;

                // The import uses a different type than the export, so the assertions show that
                // the save follows the requested type.
                var imported = service.ImportDomainsList(path, DomainsListType.ParentalControlBlockList);

                Assert.AreEqual("example.org", imported.Domains.Single().Name);
                var saved = preferences.Calls.Single(c => c.MethodName == "SaveDomainsList");
                // The list returned by the import equals the one handed to SaveDomainsList.
                Assert.AreEqual(imported, saved.Args[0]);
                Assert.AreEqual(DomainsListType.ParentalControlBlockList, saved.Args[1]);
                Assert.AreEqual(1, communication.Calls.Count(c => c.MethodName == "Publish"), "listeners hear of the new list");
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Test]
        public void ListRulesRunUnderTheDomainsListsFilterIds()
        {
            var service = new DomainsListService(new Fake<IPreferencesService>().Object, new Fake<ICommunicationService>().Object);

            // Each list type maps to a fixed id; the test pins two of them.
            Assert.AreEqual(900000, service.GetDomainsListsFilterId(DomainsListType.AdblockingAllowList));
            Assert.AreEqual(900007, service.GetDomainsListsFilterId(DomainsListType.TrackingProtectionAllowList));
        }
    }
}
