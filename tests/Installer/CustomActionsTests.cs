/*
 * Calls the installer's custom actions directly with a new Session and checks their result and
 * what they log into it. The first-install action must log the parent process chain and its
 * success line, with no error line. Rollback cleanup is checked against directories seeded in the
 * Windows Installer cache folder.
 */
namespace Sollenix.Tests.Installer
{
    using System.IO;
    using Microsoft.Deployment.WindowsInstaller;
    using NUnit.Framework;
    using Sollenix.CustomActions;

    /// <summary>
    /// The host's part: Windows Installer hands a session to a [CustomAction] method.
    /// </summary>
    [TestFixture]
    public class CustomActionsTests
    {
        [Test]
        public void OnFirstInstall_ChecksTheParentProcessChainAndLogsToTheSession()
        {
            var session = new Session();

            ActionResult result = CustomActions.OnFirstInstall(session);

            Assert.AreEqual(ActionResult.Success, result);
            string log = string.Join("\n", session.LogLines);
            StringAssert.Contains("Parent process chain:", log);
            StringAssert.Contains("First install actions successfully finished.", log);
            StringAssert.DoesNotContain("Error in first install actions", log);
        }
    
        [Test]
        public void OnRollbackCleanup_RemovesOnlyOrphanedExtractionsOfThisPackage()
        {
            string cache = Constants.WindowsInstallerCachePath;
            bool cacheExisted = Directory.Exists(cache);
            // Only the directory with both the MSI-prefixed .tmp name and the custom-action DLL is
            // to go; the one with the same name shape but no DLL, and the one with neither, must
            // stay.
            string ours = Path.Combine(cache, "MSI1A2B.tmp-orphan");
            string otherProduct = Path.Combine(cache, "MSI3C4D.tmp-other");
            string unrelated = Path.Combine(cache, "Unrelated");
            Directory.CreateDirectory(ours);
            File.WriteAllText(Path.Combine(ours, "Sollenix.CustomActions.dll"), string.Empty);
            Directory.CreateDirectory(otherProduct);
            Directory.CreateDirectory(unrelated);
            try
            {
                ActionResult result = CustomActions.OnRollbackCleanup(new Session());

                Assert.AreEqual(ActionResult.Success, result);
                Assert.IsFalse(Directory.Exists(ours));
                Assert.IsTrue(Directory.Exists(otherProduct));
                Assert.IsTrue(Directory.Exists(unrelated));
            }
            finally
            {
                foreach (string directory in new[] { ours, otherProduct, unrelated })
                {
                    if (Directory.Exists(directory))
                    {
                        Directory.Delete(directory, true);
                    }
                }

                // The cache folder is removed only if the test created it; Directory.Delete
                // without recursion throws if the folder is not empty.
                if (!cacheExisted)
                {
                    Directory.Delete(cache);
                }
            }
        }
    }
}
