/*
 * Console helpers for the tools executable. They print the static usage text and write command
 * output in a delimited form to both the log and stdout. They also read positional arguments
 * without throwing when one is absent, and open the Windows installed-programs panel. Each method
 * stands alone, and none holds state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sollenix.Global.Settings;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using SolleNix.Utils.Windows.WinAPI;

namespace Sollenix.Tools.Helpers
{
    internal static class HelperMethods
    {
        /// <summary>
        /// Builds the whole usage text, covering every operation and parameter value, in a
        /// StringBuilder and writes it with a single Console.WriteLine.
        /// </summary>
        internal static void PrintUsage()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Usage:");
            stringBuilder.AppendLine("Sollenix.Tools.exe [operation] [params]");
            stringBuilder.AppendLine("");

            stringBuilder.AppendLine("/drv_install [driverType] - installs network driver with the specified driver type");
            stringBuilder.AppendLine("driverType:");
            stringBuilder.AppendLine("   wfp - Sollenix WFP driver");
            stringBuilder.AppendLine("   tdi - Sollenix TDI driver");
            stringBuilder.AppendLine("");

            stringBuilder.AppendLine("/drv_uninstall - uninstalls network driver");
            stringBuilder.AppendLine("");

            stringBuilder.AppendLine("/cert_install [store] - installs certificate, passed via stdin, into the specified certificate store");
            stringBuilder.AppendLine("/cert_uninstall [store] - uninstalls certificate, passed via stdin, from the specified certificate store");
            stringBuilder.AppendLine("/cert_is_installed [store] - checks whether the certificate, passed via stdin, installed into the specified certificate store");
            stringBuilder.AppendLine("store: CA store for certificate installing/uninstalling ");
            stringBuilder.AppendLine("    SYSTEM - system CA store");
            stringBuilder.AppendLine("    FIREFOX - CA store for the Firefox-based browsers");
            stringBuilder.AppendLine("/cert_old_uninstall [pathToCert] [systemStoreName] [nssCertutilPath] - uninstalls specified certificate from the specified certificate store");
            stringBuilder.AppendLine("/runService runs SolleNix Windows service");
            stringBuilder.AppendLine("/stopService stops SolleNix Windows service");
            stringBuilder.AppendLine("/removeCert removes SolleNix Windows CA certificates from all storages");
            stringBuilder.AppendLine("/customProtocol [message] handles the custom URI protocol \" sollenix:...\"");
            stringBuilder.AppendLine("/uninstall uninstalls SolleNix");
            stringBuilder.AppendLine("pathToCert: valid path to stored certificate in DER encoding");
            stringBuilder.AppendLine("store: CA store for certificate uninstalling ");
            stringBuilder.AppendLine("    SYSTEM - system CA store");
            stringBuilder.AppendLine("    FIREFOX - CA store for the Firefox-based browsers");
            stringBuilder.AppendLine("systemStoreName: name of the system certificate store, which specifies the registry location. Can be one of follows:");
            stringBuilder.AppendLine("    AddressBook");
            stringBuilder.AppendLine("    AuthRoot");
            stringBuilder.AppendLine("    CA");
            stringBuilder.AppendLine("    Disallowed");
            stringBuilder.AppendLine("    My");
            stringBuilder.AppendLine("    Root (used by default, i.e. if the systemStoreName parameter is not specified");
            stringBuilder.AppendLine("    TrustedPeople");
            stringBuilder.AppendLine("    TrustedPublisher");
            stringBuilder.AppendLine("nssCertutilPath: valid path to stored nss utils - directory, that contains certutil.exe and related dlls");

            // AppendLine already ends each line, so WriteLine adds one more blank line after the
            // text.
            Console.WriteLine(stringBuilder.ToString());
        }

        internal static void WriteOutput(string commandOutput)
        {
            // Wrapping the output in percent signs marks where it begins and ends, even when it is
            // empty; for example, "ok" becomes "command output is %ok%".
            var outputMessage = $"command output is %{commandOutput}%";
            Logger.Info(outputMessage);

            // The leading blank line puts the marker on its own line after any earlier console
            // output.
            Console.WriteLine();
            Console.WriteLine(outputMessage);
        }

        /// <summary>
        /// The index is zero-based, and an absent argument yields null instead of an exception;
        /// with two arguments, index 1 returns the second and index 2 returns null.
        /// </summary>
        internal static string GetArg(IList<string> args, int argumentNumber)
        {
            if (args.Count <= argumentNumber)
            {
                return null;
            }

            return args[argumentNumber];
        }

        internal static void OpenProgramListWindow()
        {
            // Building the path from the system folder makes control.exe resolve from the Windows
            // system directory, not from the working directory or PATH.
            var silentlyElevateIfRequired = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\" + "control.exe";
            // appwiz.cpl is the Programs and Features applet, passed to control.exe as its
            // argument.
            WindowsTools.ExecuteCommand(silentlyElevateIfRequired, "appwiz.cpl", false);
        }
    }
}
