using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Utils.SettingsUpgrade;

namespace Sollenix.Tests.Utils
{
    /// <summary>
    /// Upgrade steps as the service's UpgradeActions declares them: only those of versions newer than the one
    /// upgraded from run, in the order of their numbers; with no stored version all run.
    /// </summary>
    [TestFixture]
    public class UpgradeActionsTests
    {
        private class Steps : UpgradeActionsBase
        {
            public readonly List<string> Ran = new List<string>();

            [UpgradeConfig(14, nameof(MoveFlags), "7.13.4170")]
            public void MoveFlags() { Ran.Add(nameof(MoveFlags)); }

            [UpgradeConfig(26, nameof(MoveBackups), "8.1.5679.0")]
            public void MoveBackups() { Ran.Add(nameof(MoveBackups)); }

            [UpgradeConfig(19, nameof(RemoveDnsMode), "7.15.4343")]
            public void RemoveDnsMode() { Ran.Add(nameof(RemoveDnsMode)); }
        }

        [Test]
        public void OnlyNewerStepsRunInOrder()
        {
            var steps = new Steps();
            steps.ApplyUpgradeActions("7.14.4307.0");
            CollectionAssert.AreEqual(new[] { "RemoveDnsMode", "MoveBackups" }, steps.Ran);

            var fresh = new Steps();
            fresh.ApplyUpgradeActions(null);
            CollectionAssert.AreEqual(new[] { "MoveFlags", "RemoveDnsMode", "MoveBackups" }, fresh.Ran);
        }
    }
}
