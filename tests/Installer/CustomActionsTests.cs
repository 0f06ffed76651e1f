namespace Sollenix.Tests.Installer
{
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
    }
}
