using System;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Windows;

namespace Sollenix.Tests.Commons
{
    /// <summary>
    /// 038's WindowsShortcutHelper in the service's three-argument form: a shortcut that is missing or
    /// can't be read counts as wrong, and a failed rewrite reports false instead of throwing.
    /// </summary>
    [TestFixture]
    public class WindowsShortcutHelperTests
    {
        [Test]
        public void MissingOrUnreadableShortcutIsReportedWrongAndNotRewritten()
        {
            var path = Path.Combine(Path.GetTempPath(), "shortcut-" + Guid.NewGuid().ToString("N") + ".lnk");
            Assert.IsFalse(WindowsShortcutHelper.CheckShortcutProperties("AppId", path, Guid.NewGuid()));

            File.WriteAllText(path, "not a shell link");
            try
            {
                Assert.IsFalse(WindowsShortcutHelper.CheckShortcutProperties("AppId", path, Guid.NewGuid()));
                Assert.IsFalse(WindowsShortcutHelper.SetShortcutProperties("AppId", path, Guid.NewGuid()));
                Assert.AreEqual("not a shell link", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
