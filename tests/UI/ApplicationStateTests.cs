using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Settings;
using Sollenix.UI.Services;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The program tells its first run by the absence of the initialize flag file, which the UI
    /// writes once the first run is over and deletes to have the next start count as the first.
    /// </summary>
    [TestFixture]
    public class ApplicationStateTests
    {
        private string m_PreviousDirectory;
        private string m_Directory;

        [SetUp]
        public void SetUp()
        {
            // Under tests the program data folder is the working directory.
            m_PreviousDirectory = Directory.GetCurrentDirectory();
            m_Directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(m_Directory);
            Directory.SetCurrentDirectory(m_Directory);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.SetCurrentDirectory(m_PreviousDirectory);
            Directory.Delete(m_Directory, true);
        }

        [Test]
        public void FirstRunLastsUntilTheFlagIsWrittenAndReturnsWhenItIsDeleted()
        {
            var state = new ApplicationStateService();
            Assert.That(state.IsApplicationFirstRun, Is.True);

            state.IsApplicationFirstRun = false;
            Assert.That(File.Exists(Locations.InitializeFlagFile), Is.True);
            Assert.That(new ApplicationStateService().IsApplicationFirstRun, Is.False);

            state.IsApplicationFirstRun = true;
            Assert.That(File.Exists(Locations.InitializeFlagFile), Is.False);
            Assert.That(state.IsApplicationFirstRun, Is.True);
        }
    }
}
