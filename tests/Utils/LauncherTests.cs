/*
 * Runs the launcher's non-public static Main through reflection and captures what it writes to the
 * console. The tests check whether the usage text appears.
 */
using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class LauncherTests
    {
        private static string RunLauncher(params string[] args)
        {
            // The launcher assembly is loaded by name; passing true to GetType makes it throw if
            // Program is missing.
            var program = Assembly.Load("Sollenix.Launcher").GetType("Sollenix.Launcher.Program", true);
            var main = program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var console = Console.Out;
            var output = new StringWriter();
            // Console output is redirected so the usage text can be read back.
            Console.SetOut(output);
            try
            {
                // The string array is wrapped in an object array so Invoke passes it as Main's
                // single parameter.
                main.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally so a throwing Main does not leave the console redirected.
                Console.SetOut(console);
            }

            return output.ToString();
        }

        [Test]
        public void CustomProtocolLinkIsHandedOnWithoutUsage()
        {
            // No instance runs here, so the link finds no window; the launcher ends quietly.
            Assert.IsFalse(RunLauncher("/customProtocol", "sollenix://add_filter?url=x").Contains("Usage:"));
        }

        /// <summary>
        /// Cases: an unknown switch, the protocol switch without a link, and with one argument too
        /// many.
        /// </summary>
        [TestCase("/unknown", "x")]
        [TestCase("/customProtocol")]
        [TestCase("/customProtocol", "a", "b")]
        public void OtherArgumentsPrintUsage(params string[] args)
        {
            StringAssert.Contains("/customProtocol - Send a message via custom protocol", RunLauncher(args));
        }
    }
}
