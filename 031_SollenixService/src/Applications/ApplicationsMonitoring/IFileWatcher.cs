using System;
using System.IO;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
    /// <summary>
    /// Watches the files of one directory (written for the build: the container registers it and
    /// <see cref="PathMonitor"/> resolves it, but no file declared it)
    /// </summary>
    public interface IFileWatcher : IDisposable
    {
        event FileSystemEventHandler Created;

        event FileSystemEventHandler Changed;

        event FileSystemEventHandler Deleted;

        /// <summary>
        /// Occurs when the directory can't be read
        /// </summary>
        event ErrorEventHandler Failed;

        void StartMonitoring();

        void StopMonitoring();
    }
}
