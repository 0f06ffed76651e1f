/*
 * Checks that StartupFlags.Initialize sets the console, trace and window flags from the arguments,
 * and that a second call replaces the earlier result instead of adding to it.
 */
namespace Sollenix.Tests.Commons
{
    using NUnit.Framework;
    using Sollenix.Commons;

    [TestFixture]
    public class StartupFlagsTests
    {
        [Test]
        public void ServiceStartFlagsComeFromTheExactArguments()
        {
            StartupFlags.Initialize(new[] { "/console", "/trace", "/nosplash" });

            Assert.IsTrue(StartupFlags.ConsoleMode);
            Assert.IsTrue(StartupFlags.EnableTraceLogs);
            Assert.IsFalse(StartupFlags.ShowWindow);

            // "/Console" differs from "/console" only in case, yet console mode stays off, so the
            // match is case-sensitive; ShowWindow is true again once "/nosplash" is gone.
            StartupFlags.Initialize(new[] { "/Console" });

            Assert.IsFalse(StartupFlags.ConsoleMode);
            Assert.IsFalse(StartupFlags.EnableTraceLogs);
            Assert.IsTrue(StartupFlags.ShowWindow);
        }
    }
}
