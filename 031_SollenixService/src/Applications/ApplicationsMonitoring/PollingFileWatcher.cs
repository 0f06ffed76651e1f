/*
 * Reports files created, changed or deleted in one directory by listing it on a timer.
 * StartMonitoring stores a first listing and starts the timer. Each tick runs Poll, which takes a
 * fresh listing keyed by full path with each file's size and UTC write time, swaps it in under
 * syncObj, and then compares it with the previous listing. Events are raised after the lock is
 * released, so handlers run without holding it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
    /// <summary>
    /// <see cref="IFileWatcher"/> that lists the directory at each interval and compares the files'
    /// size and write time with the previous listing (written for the build: the container
    /// registers it, no file declared it).
    /// </summary>
    public class PollingFileWatcher : IFileWatcher
    {
        private readonly string path;
        private readonly TimeSpan intervals;
        private readonly string filter;
        private readonly object syncObj = new object();
        private Dictionary<string, Tuple<long, DateTime>> snapshot;
        private Timer timer;

        public event FileSystemEventHandler Created;

        public event FileSystemEventHandler Changed;

        public event FileSystemEventHandler Deleted;

        public event ErrorEventHandler Failed;

        public PollingFileWatcher(string path, TimeSpan intervals, string filter)
        {
            this.path = path;
            this.intervals = intervals;
            this.filter = filter;
        }

        public void StartMonitoring()
        {
            lock (syncObj)
            {
                if (timer != null)
                {
                    return;
                }

                // The first listing is taken before the timer starts, so files already present are
                // not reported as Created. An error here reaches the caller of StartMonitoring,
                // not Failed.
                snapshot = TakeSnapshot();
                // The first tick comes one interval after the start. Ticks run on thread-pool
                // threads, and the lock keeps overlapping polls from swapping the stored listing
                // at the same time.
                timer = new Timer(_ => Poll(), null, intervals, intervals);
            }
        }

        public void StopMonitoring()
        {
            lock (syncObj)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        public void Dispose()
        {
            StopMonitoring();
        }

        /// <summary>
        /// Compares the directory with the last listing and raises an event per difference
        /// </summary>
        private void Poll()
        {
            Dictionary<string, Tuple<long, DateTime>> previous, current;
            lock (syncObj)
            {
                try
                {
                    current = TakeSnapshot();
                }
                catch (Exception ex)
                {
                    // The stored listing is kept, so the next successful poll compares against the
                    // last good one.
                    Failed?.Invoke(this, new ErrorEventArgs(ex));
                    return;
                }

                // If no listing is stored, the current one serves as the previous one, so that
                // poll raises nothing.
                previous = snapshot ?? current;
                snapshot = current;
            }

            foreach (var file in current)
            {
                if (!previous.TryGetValue(file.Key, out var before))
                {
                    Raise(Created, WatcherChangeTypes.Created, file.Key);
                }
                else if (!before.Equals(file.Value))
                {
                    Raise(Changed, WatcherChangeTypes.Changed, file.Key);
                }
            }

            foreach (var file in previous.Keys)
            {
                if (!current.ContainsKey(file))
                {
                    Raise(Deleted, WatcherChangeTypes.Deleted, file);
                }
            }
        }

        private Dictionary<string, Tuple<long, DateTime>> TakeSnapshot()
        {
            // Case-insensitive keys keep a change in a path's letter case from showing up as a
            // Deleted and Created pair.
            var files = new Dictionary<string, Tuple<long, DateTime>>(StringComparer.OrdinalIgnoreCase);
            // Only the directory's own files are listed, not subdirectories; a null filter matches
            // every file.
            foreach (var file in new DirectoryInfo(path).GetFiles(filter ?? "*"))
            {
                files[file.FullName] = Tuple.Create(file.Length, file.LastWriteTimeUtc);
            }

            return files;
        }

        private void Raise(FileSystemEventHandler handler, WatcherChangeTypes change, string fullPath)
        {
            // FileSystemEventArgs takes the directory and the file name separately, so the full
            // path is split.
            handler?.Invoke(this, new FileSystemEventArgs(change, Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath)));
        }
    }
}
