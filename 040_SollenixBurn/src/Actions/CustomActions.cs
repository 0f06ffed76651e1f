/*
 * Runs the bootstrapper's install-time preparation and uninstall-time reporting. InstallInitialize
 * is the entry point shown here. It asks running instances to close over named pipes, writes
 * machine registry values for the service start timeout and the certificate chain URL retrieval
 * timeouts, and moves a cache file and per-user app data into the common application data folder.
 * It then makes sure a machine-level ProgramData variable exists and tries to delete the old
 * per-user directory. RemovingCallback posts the application id read from HKLM and then opens a
 * browser page. Each step logs through SollenixBootstrap.Instance.Logger, and most catch their own
 * exceptions so one failure does not stop the rest.
 */
namespace Sollenix.Burn.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Pipes;
    using System.Net;
    using System.Text;
    using Sollenix.Burn.Commons;
    using Microsoft.Win32;

    public static class CustomActions
    {
        #region Methods

        /// <summary>
        /// Order matters here. MoveAppData must copy files out of the per-user directory before the
        /// Directory.Delete below runs. That non-recursive Delete only succeeds on an empty
        /// directory, so leftover files, including skipped .txt and .log files, make it throw, and
        /// the catch only logs it.
        /// </summary>
        public static void InstallInitialize()
        {
            SollenixBootstrap.Instance.Logger.Message("Start install initialize utilities.");
            // Only ArgumentException is caught here. Most helpers catch their own errors, but
            // MoveAppData does not wrap its directory creation and listing, so other exceptions
            // from it leave InstallInitialize entirely and skip CheckProgramDataVariable and the
            // delete.
            try
            {
                CloseRunedApp();
                IncreaseServicesPipeTimeout();
                DecreaseClrRetrievalSignatureCheckRegistry();
                MoveInstallationInfo();
                MoveAppData();
                CheckProgramDataVariable();
            }
            catch (ArgumentException ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error while making installing prepare work: {0}", ex);
            }

            try
            {
                Directory.Delete(Locations.SollenixAppDataDirectory);
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Can't delete appdata directory. With exception: {0}.", ex);
            }
        }

        /// <summary>
        /// Sends the uninstall POST first and then opens the page. Both methods catch their own
        /// exceptions, so the page still opens when the POST fails.
        /// </summary>
        private static void RemovingCallback()
        {
            ApplicationUninstallCallback();

            // Show uninstall page
            ShowUninstallPage();
        }

        private static void ShowUninstallPage()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Show uninstall page.");
                // A null CurrentApplicationId is formatted as an empty string, giving "app_id="
                // with no value.
                string url = string.Format("{0}?app_id={1}", "http://api.vendor.example/uninstall.html", CurrentApplicationId);
                WindowsTools.OpenBrowser(url);
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on show uninstall page: {0}.", ex);
            }
        }

        private static void ApplicationUninstallCallback()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Preparing uninstall callback");

                var postData = string.Format("app_id={0}", CurrentApplicationId);
                var postDataBuffer = Encoding.ASCII.GetBytes(postData);
                SollenixBootstrap.Instance.Logger.Message("Postdata is {0}", postData);

                var uri = "http://api.vendor.example/uninstall.html";
                var request = (HttpWebRequest) WebRequest.Create(uri);
                request.Method = "POST";
                request.UseDefaultCredentials = true;
                // The character count of postData equals the byte count written below, because
                // ASCII encoding produces exactly one byte per character.
                request.ContentLength = postData.Length;
                request.ContentType = "application/x-www-form-urlencoded";
                // The 1000 ms limits cover both waiting for the response and reading or writing
                // the streams, so a slow server fails quickly into the catch below and does not
                // hold up uninstall.
                request.Timeout = 1000;
                request.ReadWriteTimeout = 1000;

                SollenixBootstrap.Instance.Logger.Message("Posting callback to {0}", uri);
                // The body must be written and the stream closed before GetResponse, which
                // completes the request and waits for the reply.
                var requestStream = request.GetRequestStream();
                requestStream.Write(postDataBuffer, 0, postDataBuffer.Length);
                requestStream.Close();

                // The body is read only to log it. A non-success HTTP status makes GetResponse
                // throw a WebException, which ends up in the catch below.
                using (var httpWebResponse = (HttpWebResponse) request.GetResponse())
                {
                    using (var stream = httpWebResponse.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                // Just logging...
                                var responseContent = reader.ReadToEnd();
                                SollenixBootstrap.Instance.Logger.Message(string.Format("Response is {0}", responseContent));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Cannot send uninstall callback: {0}", ex);
            }
        }

        /// <summary>
        /// Writes an absolute path to Sollenix.exe under the current user's Run key as value
        /// "Sollenix", overwriting any existing value.
        /// </summary>
        internal static void AddToAutostart()
        {
            try
            {
                // The key is opened writable. A null result, meaning the key is missing, skips the
                // write without logging.
                var registryKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                if (registryKey != null)
                {
                    try
                    {
                        // Windows (since Vista probably) don't work with relative paths in auto run, and don't know ProgramFiles env variable too (at least for 64 bit), so we will 
                        // enter Sollenix install location in registry
                        var startFile = Path.Combine(SollenixBootstrap.Instance.InstallLocation, "Sollenix.exe");
                        SollenixBootstrap.Instance.Logger.Message("Setting autostart path to {0}", startFile);
                        if (!string.IsNullOrEmpty(startFile))
                        {
                            registryKey.SetValue("Sollenix", startFile, RegistryValueKind.String);
                        }
                    }
                    finally
                    {
                        // Closing in finally releases the handle even when SetValue throws; the
                        // outer catch then logs the error.
                        registryKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Cannot add to autostart: {0}", ex);
            }
        }

        private static void CheckProgramDataVariable()
        {
            SollenixBootstrap.Instance.Logger.Message("Check program data environment variable.");
            try
            {
                // Only the machine-level variable is checked. A defined but empty value is not
                // null and is left unchanged.
                var programData = Environment.GetEnvironmentVariable("ProgramData", EnvironmentVariableTarget.Machine);
            
                if (programData == null)
                {
                    // When the variable is absent, it is set to the CommonApplicationData folder
                    // path and read back only for the log. Any failure to write the machine
                    // environment is logged by the catch.
                    Environment.SetEnvironmentVariable("ProgramData", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), EnvironmentVariableTarget.Machine);
                    var programDataCreated = Environment.GetEnvironmentVariable("ProgramData", EnvironmentVariableTarget.Machine);
                    SollenixBootstrap.Instance.Logger.Message(string.Format("%ProgramData% Path successfully created. %ProgramData% is {0}", programDataCreated));
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Can't create %ProgramData% variable: {0}.", ex);
            }
        }
        
        /// <summary>
        /// Returns null when the Software\Sollenix key or its AppId string value is missing.
        /// </summary>
        private static string CurrentApplicationId
        {
            get
            {
                string appId = null;
                // The key is opened read-only. The "as" cast also yields null when AppId exists
                // but is not a string, for example a DWORD.
                var registryKey = Registry.LocalMachine.OpenSubKey("Software\\Sollenix", false);
                if (registryKey != null)
                {
                    appId = registryKey.GetValue("AppId", null) as string;
                }

                return appId;
            }
        }

        private static void CloseRunedApp()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Prepare to close application or all active agents.");
                // Two base names are tried, a fixed agent name and Constants.MutexAppOld, and each
                // gets the suffix "_Pipe".
                List<string> channelUniqList = new List<string>
                {
                    "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB",
                    Constants.MutexAppOld
                };

                foreach (string serverName in channelUniqList)
                {
                    try
                    {
                       // Connects as an output-only client on the local machine and waits up to
                       // 1000 ms for a listening server, then writes the bytes of "CLOSE". If
                       // nothing is listening, Connect throws, the error is logged, and the loop
                       // moves on to the next name.
                       using (var pipe = new NamedPipeClientStream(".", serverName + "_Pipe", PipeDirection.Out))
                       {
                           pipe.Connect(1000);
                           var buffer = Encoding.UTF8.GetBytes("CLOSE");
                           pipe.Write(buffer, 0, buffer.Length);
                       }
                    }
                    catch (Exception e)
                    {
                         SollenixBootstrap.Instance.Logger.Message("Application close failure with exception {0}", e);
                    }
                }
            }
            catch(Exception)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on close sollenix app.");
            }
        }

        private static void IncreaseServicesPipeTimeout()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to increase system ServicesPipeTimeout.");
            try
            {
                // If the key cannot be opened, or OpenSubKey returns null, the SetValue call
                // throws, the catch logs it, and no value is written.
                var key = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control", true);
                // The value is in milliseconds, so 120000 means 120 seconds.
                key.SetValue("ServicesPipeTimeout", 120000, RegistryValueKind.DWord);
                SollenixBootstrap.Instance.Logger.Message("Service pipe timeout increased.");
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message(string.Format("Error on IncreaseServicesPipeTimeout {0}", e));
            }
        }

        /// <summary>
        /// Shortens certificate chain URL retrieval timeouts. On 64-bit systems, an extra step runs
        /// Sollenix.Tools.exe as well.
        /// </summary>
        private static void DecreaseClrRetrievalSignatureCheckRegistry()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to decrease CRL retrieval registry settings.");
            try
            {
                // The direct registry write always runs first. The tool step runs only on a 64-bit
                // OS, and an exception in the first step skips it.
                DecreaseClrRetrievalSignatureCheckRegistryX86();
                if (Environment.Is64BitOperatingSystem)
                {
                    DecreaseClrRetrievalSignatureCheckRegistryX64();
                }

                SollenixBootstrap.Instance.Logger.Message("Clr retrieval signature check decreased.");
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message(string.Format("Error on Decrease CLR Retrieval Registry {0}", ex));
            }
        }

        private static void DecreaseClrRetrievalSignatureCheckRegistryX86()
        {
            SollenixBootstrap.Instance.Logger.Message("Run x86 method.");
            // The key is opened writable under HKLM. If the Config key is missing, the method
            // returns early without creating it.
            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography\\OID\\EncodingType 0\\CertDllCreateCertificateChainEngine\\Config", true);
            if (key == null)
            {
                SollenixBootstrap.Instance.Logger.Message("Configuration does not exist, change config not performed.");
                return;
            }

            // Both values are DWORD milliseconds: 200 ms per URL retrieval and 500 ms for the
            // accumulated revocation URL retrievals.
            key.SetValue("ChainUrlRetrievalTimeoutMilliseconds", 200, RegistryValueKind.DWord);
            key.SetValue("ChainRevAccumulativeUrlRetrievalTimeoutMilliseconds", 500, RegistryValueKind.DWord);
            SollenixBootstrap.Instance.Logger.Message("x86 method performed.");
        }

        /// <summary>
        /// Runs "Sollenix.Tools.exe /f" from the install location and is skipped if the file isn't
        /// there. Waits up to 10 s. A timeout or non-zero exit code is not reported.
        /// </summary>
        private static void DecreaseClrRetrievalSignatureCheckRegistryX64()
        {
            SollenixBootstrap.Instance.Logger.Message("Run x64 method.");
            var tools = Path.Combine(SollenixBootstrap.Instance.InstallLocation, "Sollenix.Tools.exe");
            SollenixBootstrap.Instance.Logger.Message("Path for tools={0}", tools);

            if (!File.Exists(tools))
            {
                SollenixBootstrap.Instance.Logger.Message("Can't find Sollenix.Tools.exe at specified location");
                return;
            }

            var process = new Process();
            process.StartInfo.FileName = tools;
            process.StartInfo.Arguments = "/f";
            process.Start();

            // WaitForExit returns false when the tool is still running after 10000 ms. The tool is
            // not stopped and keeps running.
            bool exited = process.WaitForExit(10000);
            if (exited)
            {
                if (process.ExitCode == 0)
                {
                    SollenixBootstrap.Instance.Logger.Message("x64 method performed.");
                }
            }
        }

        private static void MoveInstallationInfo()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to move installation info files.");
            try
            {
                // Both values are folder paths combined with the file name fontcacheev1.dat. The
                // source is in the roaming per-user folder and the target is in the common
                // application data folder.
                var oldFontCacheFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var oldFontCacheFileDir = Path.Combine(oldFontCacheFile,
                                                       "fontcacheev1.dat");

                var newFontCache = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var newFontCacheDir = Path.Combine(newFontCache, "fontcacheev1.dat");
                // The file moves only when the source exists and the target does not, so an
                // existing target is never overwritten and a rerun does nothing.
                if (File.Exists(oldFontCacheFileDir) && !File.Exists(newFontCacheDir))
                {
                    File.Move(oldFontCacheFileDir, newFontCacheDir);
                }
            }
            catch
            {
                // The bare catch logs without the exception details.
                SollenixBootstrap.Instance.Logger.Message("Error on move installation info.");
            }
        }

        /// <summary>
        /// Copies the top-level files of the per-user Sollenix directory into the ProgramData
        /// directory and leaves the originals in place. The app-data log directory is deleted
        /// first.
        /// </summary>
        private static void MoveAppData()
        {
            SollenixBootstrap.Instance.Logger.Message("Try find old app directory in {0}.", Locations.SollenixAppDataDirectory);

            if (!Directory.Exists(Locations.SollenixAppDataDirectory))
            {
                SollenixBootstrap.Instance.Logger.Message("Old directory doesn't exist.");
                return;
            }

            if (Directory.Exists(Locations.AppDataLogDirectory))
            {
                SollenixBootstrap.Instance.Logger.Message("Logs directory found in app data, remove it.");
                FileUtils.DeleteQuietly(Locations.AppDataLogDirectory);
            }

            // The target is created before the loop so each copy has a folder to land in. Failures
            // here are not caught inside this method.
            if (!Directory.Exists(Locations.SollenixProgramDataDirectory))
            {
                SollenixBootstrap.Instance.Logger.Message("Program data directory doesn't exist, create it.");
                Directory.CreateDirectory(Locations.SollenixProgramDataDirectory);
            }

            var files = Directory.GetFiles(Locations.SollenixAppDataDirectory);

            foreach (string fullPathToFile in files)
            {
                try
                {
                    SollenixBootstrap.Instance.Logger.Message("Check is we need to copy file in new location. Full file name: {0}", fullPathToFile);
                    // For "...\Sollenix\settings.xml", LastIndexOf('.') finds the dot before
                    // "xml", so the extension is "xml". With no dot, the index is -1 and the whole
                    // path becomes the extension. A dot only in a folder name yields text such as
                    // "b\file". Neither case matches the list.
                    int unwantedSymbolEnd = fullPathToFile.LastIndexOf('.');
                    var fileExtension = fullPathToFile.Substring(unwantedSymbolEnd + 1, fullPathToFile.Length - unwantedSymbolEnd - 1);
                    if (EXCLUDING_EXTENSION.Contains(fileExtension))
                    {
                        SollenixBootstrap.Instance.Logger.Message("Don't need to copy file {0}.", fullPathToFile);
                        continue;
                    }

                    SollenixBootstrap.Instance.Logger.Message("Copying {0} to new place, try to get short file name.", fullPathToFile);
                    // Takes the text after the last backslash, e.g. "...\\Sollenix\\settings.xml"
                    // gives "settings.xml".
                    int unwantedSymbolStart = fullPathToFile.LastIndexOf('\\');
                    var shortFileName = fullPathToFile.Remove(0, unwantedSymbolStart + 1);
                    var destinationFullPath = Path.Combine(Locations.SollenixProgramDataDirectory, shortFileName);
                    SollenixBootstrap.Instance.Logger.Message("File short name is: {0}", shortFileName);
                    SollenixBootstrap.Instance.Logger.Message("Destination path is; {0}", destinationFullPath);

                    // An existing destination is kept, so a rerun never replaces migrated files.
                    // The overwrite flag on File.Copy only matters if the file appears between
                    // this check and the copy.
                    if (File.Exists(destinationFullPath))
                    {
                        SollenixBootstrap.Instance.Logger.Message("File already exist, not need copy.");
                        continue;
                    }

                    File.Copy(fullPathToFile, Path.Combine(Locations.SollenixProgramDataDirectory, shortFileName), true);
                }
                catch (Exception ex)
                {
                    // This per-file catch keeps one locked or unreadable file from stopping the
                    // rest.
                    SollenixBootstrap.Instance.Logger.Message("Can't copying file {0} into new place with exception: {1}", fullPathToFile, ex.ToString());
                }
            }
        }

        #endregion

        #region Constants


        /// <summary>
        /// Matched with List.Contains against the text after the last dot, without the dot. The
        /// comparison is exact and case-sensitive, so "LOG" is still copied.
        /// </summary>
        private static readonly List<string> EXCLUDING_EXTENSION = new List<string>
        {
            "txt", "log"
        };

        #endregion
    }
}
