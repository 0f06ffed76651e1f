/*
 * Resolves where the launcher keeps its files. Log files go in a launcher folder under Logs, under
 * a Sollenix folder in the common application data directory. The main executable is looked for in
 * the launcher's own base directory. Each directory getter creates any missing folder every time
 * it is read, so callers always get a path that exists.
 */
using System;
using System.IO;

namespace Sollenix.Launcher;

public static class Locations
{
    private const string LOG_DIRECTORY_NAME = "Logs";
    private const string LAUNCHER_LOG_FILES_DIRECTORY_NAME = "launcher";
    private const string PROGRAM_DATA_FOLDER = "Sollenix";

    private const string MAIN_APP_EXE = "Sollenix.exe";

    public static string LauncherLogDirectory
    {
        get
        {
            // Reading this property touches the three folders from the outside in (Sollenix, then
            // Logs, then launcher), and creates each one that is absent.
            var launcherLogDir = Path.Combine(LogDirectoryLocation, LAUNCHER_LOG_FILES_DIRECTORY_NAME);
            if (!Directory.Exists(launcherLogDir))
                Directory.CreateDirectory(launcherLogDir);
            return launcherLogDir;
        }
    }

    private static string LogDirectoryLocation
    {
        get
        {
            var result = Path.Combine(ProgramDataDirectory, LOG_DIRECTORY_NAME);
            if (!Directory.Exists(result))
                Directory.CreateDirectory(result);
            return result;
        }
    }

    private static string ProgramDataDirectory
    {
        get
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PROGRAM_DATA_FOLDER);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// Only the path is built; nothing checks that the file exists, so a missing executable shows
    /// up as a failure when Program starts it.
    /// </summary>
    public static string MainAppPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MAIN_APP_EXE);
}
