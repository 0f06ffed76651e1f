/*
 * Starts and stops one Windows service by running an external command and then polling its status
 * through a single ServiceController. Both operations follow the same pattern. They let any
 * pending transition settle, refresh the cached status, and run the command only if the service is
 * not already in the target state. Then they block until that state is reached or the timeout
 * expires. Stopping also kills processes named JalroNor and logs any exception instead of throwing
 * it, while starting lets failures reach the caller.
 */
using ServiceControlFramework;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.UI.Properties;
using System;
using System.ServiceProcess;


namespace WindowsServiceControl {
	internal class WindowsServiceManager : ControlBase
	{
		private readonly ServiceController serviceController;

		public WindowsServiceManager()
		{
			this.serviceController = new ServiceController("Sollenix Service");
		}

		/// <summary>
		/// ServiceController caches status until Refresh is called, so the methods below refresh
		/// before reading it.
		/// </summary>
		public ServiceControllerStatus Status => this.serviceController.Status;

		public void Refresh()
		{
			this.serviceController.Refresh();
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			this.serviceController.WaitForStatus(desiredStatus, timeout);
		}

		public void StartWindowsService(string serviceName, string command, string args, TimeSpan waitTimeout)
		{
			Logger.Info("Starting Windows serivce {0} with command {1} {2}", new object[]
			{
				serviceName,
				command,
				args
			});
			// Waiting out a pending transition first means a transient state such as StartPending
			// is not taken as "not running", which would issue the start command again.
			this.WaitForPendingOperation(waitTimeout);
			this.serviceController.Refresh();
			if (this.Status != ServiceControllerStatus.Running)
			{
				WindowsTools.ExecuteCommand(command, args, true);
				Logger.Info("Command has been executed. Waiting until service is started for {0}", new object[]
				{
					waitTimeout
				});
				// If Running is not reached within waitTimeout, WaitForStatus throws, and unlike
				// the stop path nothing here catches it.
				this.WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
				Logger.Info("Finished waiting for service status", new object[0]);
			}
			else
			{
				Logger.Info("Windows service is already running", new object[0]);
			}
		}

		public void StopWindowsService(string serviceName, string command, string args, TimeSpan timeout)
		{
			try
			{
				Logger.Info("Stopping Windows service {0} with command {1} {2}", new object[]
				{
					serviceName,
					command,
					args
				});
				this.WaitForPendingOperation(timeout);
				this.serviceController.Refresh();
				if (this.Status != ServiceControllerStatus.Stopped)
				{
					WindowsTools.ExecuteCommand(command, args, true, 30000, true);
					ProcessUtils.KillByName("JalroNor");
					Logger.Info("Command has been executed. Waiting until service is stopped for {0}", new object[]
					{
						timeout
					});
					this.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
					Logger.Info("Finished waiting for service status", new object[0]);
				}
				else
				{
					Logger.Info("Windows service is already stopped", new object[0]);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Error on stop service: {0}.", new object[]
				{
					ex
				});
			}
		}

		private void WaitForPendingOperation(TimeSpan timeout)
		{
			Logger.Info("Refreshing current status and if pending - wait until operation is finished", new object[0]);
			this.serviceController.Refresh();
			Logger.Info("Current status is {0}", new object[]
			{
				this.Status
			});
			// For example, StopPending waits for Stopped. Settled states such as Running, Stopped
			// or Paused match no case and return without waiting.
			switch (this.Status)
			{
			case ServiceControllerStatus.StopPending:
				this.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
				break;
			case ServiceControllerStatus.StartPending:
				this.WaitForStatus(ServiceControllerStatus.Running, timeout);
				break;
			case ServiceControllerStatus.PausePending:
				this.WaitForStatus(ServiceControllerStatus.Paused, timeout);
				break;
			case ServiceControllerStatus.ContinuePending:
				this.WaitForStatus(ServiceControllerStatus.Running, timeout);
				break;
			}
			Logger.Info("Finished waiting for pending operations. Current status is {0}", new object[]
			{
				this.Status
			});
		}
	}
}
