using NUnit.Framework;
using Sollenix.Commons.Model.Application;
using SolleNix.Utils.Files;

namespace Sollenix.Tests.Found
{
    /// <summary>
    /// The support report's state text; gathering its files reports failures in the log, never to the caller.
    /// </summary>
    [TestFixture]
    public class SupportInfoTests
    {
        [Test]
        public void SupportReport_StateListsEachValue_AndGatheringDoesNotThrow()
        {
            var info = new SupportInfo { OsVersion = "os-1", ApplicationId = "app-2", AppVersion = "3.0", AdvancedSettings = "adv" };

            var state = info.GetApplicationState();
            StringAssert.Contains("os-1", state);
            StringAssert.Contains("app-2", state);
            StringAssert.Contains("adv", state);
            Assert.AreEqual(8, state.Split('\n').Length - 1);

            using (var temp = TempDirectory.Create())
            {
                Assert.DoesNotThrow(() => info.Initialize(temp));
            }
        }
    }
}
