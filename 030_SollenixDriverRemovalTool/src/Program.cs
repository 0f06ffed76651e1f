/*
 * Command-line tool that, when started with the /remove argument, stops each driver named in
 * DriverTools.SollenixDriversNames, unregisters it with the NetReg executable matching the OS
 * bitness, and deletes its .sys file. Main checks the arguments and sets the log file. If the
 * process bitness differs from the OS bitness, Main runs the tool's own executable again with
 * /remove and returns without removing anything itself. RemoveDrivers then handles each driver in
 * turn: stop, unregister, delete the file. Errors are written to the log, not rethrown.
 */
using System;
using System.IO;
using System.Linq;
using Sollenix.Shared;

namespace Sollenix.DriverRemovalTool
{
    internal class Program
    {
        private static string LOG_FILE_NAME = @"Logs\Driver_removal_log.txt";

        /// <summary>
        /// 2 * 60 * 1000 = 120000 ms, the limit given for the bitness-matching rerun of this tool.
        /// </summary>
        private const int CMD_EXECUTE_COMMAND_TIMEOUT = 2 * 60 * 1000;
        /// <summary>
        /// 60000 ms, the limit for each sc and NetReg call.
        /// </summary>
        private const int REGISTRATION_TIMEOUT = 1 * 60 * 1000;

        private const string REMOVE_DRIVER_ARG = "/remove";

        private const string INSTALLER_64 = @"NetReg\x64\SollenixNetReg.exe";
        private const string INSTALLER_86 = @"NetReg\x86\SollenixNetReg.exe";

        /// <summary>
        /// Chosen by OS bitness, not process bitness; Main's rerun check keeps the two equal before
        /// this is read.
        /// </summary>
        private static string NetRegPath
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                    return INSTALLER_64;

                return INSTALLER_86;
            }
        }

        private static void Main(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                Console.WriteLine("This is internal tool, do not use it");
                return;
            }

            // /remove may appear anywhere among the arguments, and any other arguments are
            // ignored.
            var removeDriver = args.FirstOrDefault(arg => REMOVE_DRIVER_ARG == arg);

            if (removeDriver == null)
            {
                Console.WriteLine("Invalid arguments");
                return;
            }

            // Set only after the arguments pass, so earlier exits write to the console only.
            Logger.SetFileName(LOG_FILE_NAME);

            //We need to run this tool in the same bit version of OS and process
            if (Environment.Is64BitOperatingSystem != Environment.Is64BitProcess)
            {
                WindowsTools.ExecuteCommand(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sollenix.DriverRemovalTool.exe"),
                    REMOVE_DRIVER_ARG,
                    true,
                    CMD_EXECUTE_COMMAND_TIMEOUT,
                    true);
                return;
            }

            //We don't use installer's API to delete driver because driver's files may be locked by drivers themselves.
            //This tool removes Sollenix driver from the service database and unlock files. So we can delete them.
            RemoveDrivers();
        }

        private static void RemoveDrivers()
        {
            try
            {
                Logger.WriteLogRecord("Try to delete drivers");

                foreach (var driverName in DriverTools.SollenixDriversNames)
                {
                    // A separate try per driver, so one failure is logged and the loop moves on to
                    // the next driver.
                    try
                    {
                        var specialFolder = Environment.SpecialFolder.System;
                        // For a driver name N this is "<System folder>\drivers\N.sys".
                        var driverFileName = Path.Combine(Environment.GetFolderPath(specialFolder), "drivers", driverName + ".sys");

                        Logger.WriteLogRecord("Deleting driver: {0}", driverFileName);

                        var stopCommand = $"stop {driverName}";
                        // The service is stopped before unregistering and deleting, since a loaded
                        // driver may hold its file locked.
                        var stopDriverService = WindowsTools.ExecuteCommand("sc", stopCommand, true, REGISTRATION_TIMEOUT, true);
                        Logger.WriteLogRecord("sc output is: {0}", stopDriverService);

                        var args = $"-u {driverName}";
                        var output = WindowsTools.ExecuteCommand(NetRegPath, args, true, REGISTRATION_TIMEOUT, true);

                        Logger.WriteLogRecord("SollenixNetReg command output is {0}", output);
                        Logger.WriteLogRecord(output);

                        // A missing file is logged as "Not found" rather than treated as an error.
                        if (File.Exists(driverFileName))
                        {
                            File.Delete(driverFileName);
                            Logger.WriteLogRecord("Deleted");
                        }
                        else
                        {
                            Logger.WriteLogRecord("Not found");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }
    }
}
