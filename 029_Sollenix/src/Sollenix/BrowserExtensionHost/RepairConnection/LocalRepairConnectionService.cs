/*
 * A repair service variant that keeps no connection: Start, Stop and Dispose only log. It can push
 * a fixed application-state snapshot to the extension through the IHost it was given.
 */
namespace Sollenix.BrowserExtensionHost.RepairConnection
{
	using System;
	using System.Threading;
	using SolleNix.Utils.Base;
	using SolleNix.Utils.Base.Logging;
	using SolleNix.Utils.Base.DateTimeProviders;
	using Sollenix.BrowserExtensionHost.AssistantApi;
	using Sollenix.BrowserExtensionHost.Messages;
	using App.Text;

	public class LocalRepairConnectionService : IRepairConnectionService
	{
		#region Fields

		private readonly IHost host;

		#endregion

		#region Constructors

		public LocalRepairConnectionService(IHost host)
		{
			this.host = host;
		}

		#endregion

		#region Methods

		private void NotifyApplicationState()
		{
			// Reports the application as installed and authorized but not running, stamped with
			// the current time, and hands the response to the host as if a request had been
			// processed.
			var appStateResponse = ResponseMessage.CreateAppStateResponseMessage();

			var appState = new ApplicationStateDto
			{
				LastCheckTime = DateTimeUtils.Now,
				IsInstalled = true,
				IsRunning = false,
				IsAuthorized = true
			};
			appStateResponse.ApplicationStateDto = appState;

			// Notify WebExtension
			this.host.OnRequestMessageProcessed(appStateResponse);
		}

		/// <summary>
		/// Blocks its thread for a full minute before sending, so running it on a shared thread
		/// would stall that thread; the parameter is not read.
		/// </summary>
		private void HandleThreadProc(object parameter)
		{
			// Wait for launch the application
			Thread.Sleep(TimeSpan.FromMinutes(1));

			this.NotifyApplicationState();
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Stop();
		}

		#endregion

		#region IRepairConnectionService Members

		public void Start()
		{
			Logger.Info(StringTable.GetString60());

			Logger.Info(StringTable.GetString61());
		}

		public void Stop()
		{
			Logger.Info(StringTable.GetString62());

			Logger.Info(StringTable.GetString63());
		}

		#endregion
	}
}
