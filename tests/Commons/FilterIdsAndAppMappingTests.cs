using NUnit.Framework;
using Sollenix.Commons;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Utils;
using Application = Sollenix.Global.Model.Protobuf.Application;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class FilterIdsAndAppMappingTests
    {
        [Test]
        public void CustomListsOfTheManagerAreCustomAndTheSpecialIdIsNoEngineId()
        {
            // The service edits a list's title only when RustConstants calls its id custom.
            var list = new SolleNix.FilterListManager.FilterListManager()
                .InstallCustomFilterFromString("https://lists.example/custom.txt", 0, true, false, "||ads.example^");

            Assert.IsTrue(RustConstants.IsCustomFilterId(list.Id));
            Assert.IsFalse(RustConstants.IsCustomFilterId(RustConstants.UserFilterId));
            Assert.IsTrue(RustConstants.IsUserFilterId(RustConstants.FilterListManagerConstants.UserRulesId));
            Assert.Less(RustConstants.SpecialFilterId, RustConstants.FilterListManagerConstants.SmallestFilterId);
        }

        [Test]
        public void InstalledApplicationMapsToTheStoredApplicationAndBack()
        {
            var mapper = new InstalledApplicationToApplicationMapper();

            Application application = mapper.Map(new InstalledApplication { Id = "id1", Name = "Browser", Path = @"C:\b\b.exe", IconBase64 = "aWNvbg==" });
            InstalledApplication back = mapper.Map(application);

            Assert.AreEqual("id1", application.Uid);
            Assert.AreEqual("aWNvbg==", application.Icon);
            Assert.AreEqual(@"C:\b\b.exe", application.Path);
            Assert.AreEqual("Browser", back.Name);
            Assert.AreEqual("id1", back.Id);
        }
    }
}
