using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Files;
using System;
using System.Collections.Generic;
using System.IO;
using FileUtils = SolleNix.Utils.Base.Files.FileUtils;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
	/// <summary>
	/// Monitors chosen path with generic interval.
	/// Generates events when process deleted, executable file changed or source error.
	/// </summary>
	public class PathMonitor : IPathMonitor
	{
		/// <summary>
		/// Path
		/// </summary>
		public string Path { get; }


		/// <summary>
		/// Occurs when process was terminated (when file process deleted)
		/// </summary>
		public event EventHandler<string> Deleted;

		/// <summary>
		/// Occurs when file process changed (size or date has been modified)
		/// </summary>
		public event EventHandler<string> Changed;

		/// <summary>
		/// Occurs when error happened when checking file state
		/// </summary>
		public event EventHandler<string> Error;

		/// <summary>
		/// File watcher
		/// </summary>
		private IFileWatcher _watcher;

		/// <summary>
		/// Constructor with path
		/// </summary>
		/// <param name="path">Path to monitor (file or folder)</param>
		/// <param name="mask">FileSystemWatcher mask parameter. Is a mask which work like a filter</param>
		public PathMonitor(string path, string mask = "*")
		{
			// For a file, the containing directory is watched and events are then filtered to the
			// file itself.
			var directory = path;

			if (!FileUtils.IsDirectory(path))
			{
				directory = System.IO.Path.GetDirectoryName(path);
			}

			Path = path;

			InitializeMonitoring(directory, mask);
		}

		/// <summary>
		/// Fills values and starts monitoring
		/// </summary>
		/// <param name="directory">Directory of <see cref="Path"/></param>
		/// <param name="mask">Mask of changes. Is a mask which work like a filter</param>
		private void InitializeMonitoring(string directory, string mask)
		{
			// Parameter names must match the PollingFileWatcher constructor.
			var overloads =
				TinyIoC.NamedParameterOverloads.FromIDictionary(
					new Dictionary<string, object>
					{
						{ "path", directory },
						{ "intervals", TimeSpan.FromSeconds(25) },
						// Is a mask which work like a filter
						{ "filter", mask }
					});

			_watcher = ServerServiceLocator.IoC.Resolve<IFileWatcher>(overloads);

			_watcher.Deleted += OnWatcherDeleted;
			_watcher.Failed += OnWatcherFailed;
			_watcher.Changed += OnWatcherChanged;
			// Creation is reported as a change, so a replaced executable raises Changed.
			_watcher.Created += OnWatcherChanged;

			_watcher.StartMonitoring();
		}

		/// <summary>
		/// Calls on <see cref="IFileWatcher.Changed"/> and <see cref="IFileWatcher.Created"/> events.
		/// </summary>
		private void OnWatcherChanged(object sender, FileSystemEventArgs args)
		{
			// Events for other paths or for missing paths are dropped.
			if (IsProcessDeletedOrOtherFileChanged(args.FullPath))
			{
				return;
			}

			OnMonitorEventChanged(Changed);
		}

		/// <summary>
		/// Calls on <see cref="IFileWatcher.Failed"/> event.
		/// </summary>
		private void OnWatcherFailed(object sender, ErrorEventArgs args)
		{
			OnMonitorEventChanged(Error);
		}

		/// <summary>
		/// Calls on <see cref="IFileWatcher.Deleted"/> event.
		/// </summary>
		private void OnWatcherDeleted(object sender, FileSystemEventArgs args)
		{
			if (IsProcessDeletedOrOtherFileChanged(args.FullPath))
			{
				return;
			}

			OnMonitorEventChanged(Deleted);
		}

		/// <summary>
		/// Dispose watcher object
		/// </summary>
		public void Dispose()
		{
			// Watching stops before handlers are detached, so no event arrives while detaching.
			_watcher.StopMonitoring();

			_watcher.Deleted -= OnWatcherDeleted;
			_watcher.Failed -= OnWatcherFailed;
			_watcher.Changed -= OnWatcherChanged;
			_watcher.Created -= OnWatcherChanged;

			_watcher.Dispose();
		}

		/// <summary>
		/// Invokes the passed event with <see cref="Path"/>
		/// </summary>
		/// <param name="eventToInvoke"> Event to invoke</param>
		private void OnMonitorEventChanged(EventHandler<string> eventToInvoke)
		{
			eventToInvoke?.Invoke(this, Path);
		}

		/// <summary>
		/// Checks if there has been some changes in a file
		/// </summary>
		/// <param name="actualPath">Actual path for compare with</param>
		/// <returns><see cref="bool"/></returns>
		private bool IsProcessDeletedOrOtherFileChanged(string actualPath)
		{
			// A path that no longer exists returns false, so its event is raised and not dropped.
			if (!PathUtils.IsPathExists(actualPath))
			{
				return false;
			}

			// For a monitored directory every event for an existing path is passed on.
			if (FileUtils.IsDirectory(Path))
			{
				Logger.Trace("PathMonitor::IsProcessDeleted:: directories monitoring is not implemented", Path);

				return false;
			}

			// Case-insensitive, as Windows paths are.
			return StringUtils.EqualsIgnoreCase(Path, actualPath);
		}
	}
}
