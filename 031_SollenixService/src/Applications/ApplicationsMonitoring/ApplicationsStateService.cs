using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolleNix.Utils.Base.Logging;
using Sollenix.Service.Statistic;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
	/// <summary>
	/// Service for monitoring application states
	/// </summary>
	public class ApplicationsStateService : IApplicationsStateService, IDisposable
	{
		#region Dependencies

		/// <summary>
		/// <see cref="IApplicationsManagementService"/>
		/// </summary>
		private readonly IApplicationsManagementService _applicationsManagementService;

		#endregion

		#region Private fields

		/// <summary>
		/// Map between paths to application files or folders and objects,
		/// which monitors state this path
		/// </summary>
		private readonly Dictionary<string, IPathMonitor> _monitoredApps = new Dictionary<string, IPathMonitor>();

		/// <summary>
		/// Locker object for _monitoredApps
		/// </summary>
		private readonly object _monitorLocker = new object();

		#endregion

		#region Public methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="applicationsManagementService"><see cref="IApplicationsManagementService"/></param>
		public ApplicationsStateService(IApplicationsManagementService applicationsManagementService)
		{
			_applicationsManagementService = applicationsManagementService;
		}

		/// <summary>
		/// Starts to monitor all applications from storage
		/// </summary>
		public void StartMonitoring()
		{
			lock (_monitorLocker)
			{
				// A non-empty map means monitoring already started, so a second call does nothing.
				if (_monitoredApps.Any())
				{
					Logger.Info("ApplicationStateService::StartMonitoring:: monitoring already started");
					return;
				}

				foreach (var app in _applicationsManagementService.Applications)
				{
					// WARN: To achieve the status of the application and version, you need to find out the state of the application
					if (_applicationsManagementService.UpdateRemovedStateIfChanged(app.Path))
					{
						Logger.Verbose(
							"ApplicationStateService::StartMonitoring:: skip state check for application " +
							"{AppName} because she is removed", app.Name
						);
						continue;
					}

					StartApplicationPathMonitoring(app.Path);
					// The version is refreshed after the monitor is created, so a change in
					// between still raises an event.
					_applicationsManagementService.UpdateVersionIfChanged(app.Path);
				}
			}
		}

		/// <summary>
		/// Adds application to monitoring if needed
		/// </summary>
		/// <param name="appPath">Application file path</param>
		public void AddApplicationToMonitoringIfNeeded(string appPath)
		{
			// Only logs; a removed app is still added to monitoring.
			if (StatisticsHelper.IsAppRemoved(appPath))
			{
				Logger.Info("ApplicationsStateService::AddApplicationToMonitoringIfNeeded:: IsDeleted check is failed for app {0}", appPath);
			}

			lock (_monitorLocker)
			{
				// One monitor per path; without this check a second call would replace the map
				// entry and leave the old monitor running.
				if (_monitoredApps.TryGetValue(appPath, out _))
				{
					Logger.Verbose("ApplicationsStateService::AddApplicationToMonitoringIfNeeded:: path {0} already started to monitor", appPath);
					return;
				}

				StartApplicationPathMonitoring(appPath);
			}
		}

		/// <summary>
		/// Start path monitoring and append to dictionary
		/// </summary>
		/// <param name="path">Path to start monitoring</param>
		private void StartApplicationPathMonitoring(string path)
		{
			var pathMonitor = CreatePathMonitorForApplication(path);
			_monitoredApps[path] = pathMonitor;
		} 

		/// <summary>
		/// Called when the path monitor reports an error.
		/// Stops monitoring if the application is removed.
		/// </summary>
		/// <param name="sender">Sender of event</param>
		/// <param name="path">Path</param>
		private void OnAppDeleted(object sender, string path)
		{
			Logger.Info("ApplicationsStateService::OnAppDeleted:: App is deleted {0}", path);
			// Monitoring stops only when the removed state actually changed; otherwise the monitor
			// is kept.
			if (!_applicationsManagementService.UpdateRemovedStateIfChanged(path))
			{
				Logger.Warn("ApplicationsStateService::OnAppDeleted:: deleted app {0} is NOT in storage", path);
				return;
			}

			StopPathMonitoring(path);
		}

		/// <summary>
		/// Called when the path monitor reports a deletion.
		/// Updates the version if the application is not removed, otherwise stops monitoring.
		/// </summary>
		private void OnAppErrored(object sender, string path)
		{
			// Check if app is deleted
			if (!_applicationsManagementService.UpdateRemovedStateIfChanged(path))
			{
				Logger.Trace("ApplicationsStateService::OnAppErrored:: IsDeleted check is failed for app {0}", path);
				_applicationsManagementService.UpdateVersionIfChanged(path);

				return;
			}

			StopPathMonitoring(path);
		}

		/// <summary>
		/// Set of methods, which call when file is changed
		/// </summary>
		private void OnAppChanged(object sender, string path)
		{
			_applicationsManagementService.UpdateVersionIfChanged(path);
		}

		/// <summary>
		/// Creates process path (executable file) monitor
		/// </summary>
		/// <param name="path">Path to executable file of process</param>
		/// <returns>Path monitor</returns>
		private IPathMonitor CreatePathMonitorForApplication(string path)
		{
			// Parameter names must match the IPathMonitor constructor resolved by TinyIoC.
			var overloads = TinyIoC.NamedParameterOverloads.FromIDictionary(
				new Dictionary<string, object>
				{
					// Path to monitor
					{"path", path},
					// Check intervals
					{"intervals", ApplicationUpdateMonitorConstants.UpdateCheckInterval}
				});

			var pathMonitor = ServerServiceLocator.IoC.Resolve<IPathMonitor>(overloads);
			// Subscribe events
			pathMonitor.Deleted += OnAppErrored;
			pathMonitor.Error += OnAppDeleted;
			pathMonitor.Changed += OnAppChanged;

			return pathMonitor;
		}

		/// <summary>
		/// Stop monitoring application file and dispose monitor.
		/// </summary>
		public void Dispose()
		{
			// Runs without the lock and leaves the map filled, so the monitors are disposed but
			// the entries remain.
			foreach (var pathMonitor in _monitoredApps.Values)
			{
				if (pathMonitor == null)
				{
					continue;
				}

				UnsubscribeMonitor(pathMonitor);
			}
		}

		/// <summary>
		/// Stop monitoring application file and dispose monitor 
		/// </summary>
		/// <param name="path">Path to stop monitoring</param>
		private void StopPathMonitoring(string path)
		{
			if (!_monitoredApps.TryGetValue(path, out var pathMonitor))
			{
				Logger.Info("ApplicationsStateService::StopPathMonitoring:: app {0} don't have path monitor and not in monitoring list", path);
				return;
			}
			
			UnsubscribeMonitor(pathMonitor);

			// Removed only after disposal, so a later add for this path creates a new monitor.
			_monitoredApps.Remove(path);
		}

		/// <summary>
		/// Unsubscribe monitor from events
		/// </summary>
		/// <param name="pathMonitor">Monitor object to unsubscribe from monitor</param>
		private void UnsubscribeMonitor(IPathMonitor pathMonitor)
		{
			pathMonitor.Error -= OnAppDeleted;
			pathMonitor.Deleted -= OnAppErrored;
			pathMonitor.Changed -= OnAppChanged;
			pathMonitor.Dispose();
		}
		#endregion
	}
}
