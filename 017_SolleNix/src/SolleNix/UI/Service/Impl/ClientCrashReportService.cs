namespace Sollenix.UI.Service.Impl
{
	using System;
	using System.Collections.Generic;
	using System.Security;
	using System.Runtime.ExceptionServices;

	using Sollenix.Global.Settings;
	using Sollenix.Commons.Utils;
	using Sollenix.Commons.Files;
	using Sollenix.Commons.Crash;
	using Sollenix.Ipc;
	using Sollenix.Ipc.Client;
	using Sollenix.Global;
	using Sollenix.UI.Model;
	using Sollenix.Ipc.Contract;

	/// <summary>
	/// ClientCrashReportService class
	/// </summary>
	public class ClientCrashReportService : IClientCrashReportService, IDisposable
	{
		#region Fields

		private readonly IClientSupportService clientSupportService;
		private readonly IApplicationApiClient apiClient;
		private readonly IClientSettingsService clientSettingsService;

		#endregion

		#region Constructors

		/// <summary>
		/// Crash report service
		/// </summary>
		/// <param name="apiClient">Application API Client</param>
		/// <param name="clientSupportService">Client support service</param>
		/// <param name="clientSettingsService">Client settings service</param>
		public ClientCrashReportService(IApplicationApiClient apiClient, IClientSupportService clientSupportService, IClientSettingsService clientSettingsService)
		{
			this.apiClient = apiClient;
			this.clientSupportService = clientSupportService;
			this.clientSettingsService = clientSettingsService;
			// The handler stays attached for the lifetime of the process unless Dispose is called,
			// which keeps this instance reachable from the AppDomain.
			AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainOnUnhandledException;
		}

		#endregion

		#region Public methods
		
		/// <summary>
		/// Handles the crash report
		/// </summary>
		/// <param name="isNeedSend">Flag whether to send the crash report or not</param>
		/// <param name="message">User message</param>
		public void HandleCrashReport(bool isNeedSend, string message)
		{
			try
			{
				Logger.Info("Start sending the crash report");
	
				Dictionary<string, string> stringDict;
				// Only a report that is to be sent carries settings, tasks and the user message;
				// otherwise the service receives null instead of an empty dictionary.
				if (isNeedSend)
				{
					var supportMessage = this.clientSupportService.GetSupportMessage();
	
					stringDict = new Dictionary<string, string>
					{
						{ "main_settings", supportMessage.MainSettings },
						{ "tasks", supportMessage.Tasks },
						{ "additional_settings", supportMessage.AdditionalSettings },
					};
	
					// A null message is still added under "user_message", so the key is always
					// present when sending.
					stringDict.Add("user_message", message);
				}
				else
				{
					stringDict = null;
				}
	
				this.apiClient.HandleCrashReport(isNeedSend, stringDict);
	
				Logger.Info("The sending of the crash report has been completed successfully");
			}
			catch (Exception ex)
			{
				Logger.Error("Sending the crash report failed with an error {0}", ex);
				// The error is logged and rethrown so that the caller can tell the user that
				// sending failed.
				throw;
			}
		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// Creates a report that includes a exception stack trace
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="eventArgs">Event data</param>
		[SecurityCritical]
		[HandleProcessCorruptedStateExceptions]
		private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs eventArgs)
		{
			try
			{
				Logger.Info("Start handling the \"unhandled\" exception");

				// We can not continue to work if some unhandled exception even happened
				// So we are trying to create crash report
				Exception ex = eventArgs.ExceptionObject as Exception;

				// The runtime allows non-Exception objects to be thrown; those produce no crash
				// file.
				if (ex == null)
				{
					return;
				}

				Logger.Info("The \"unhandled\" exception is:\n{0}", ex);

				var runtime = SharpRaven.Data.Context.Runtime.Create();
				// An empty version is recorded if SharpRaven cannot describe the runtime.
				string productVersion = runtime != null ? runtime.RawDescription : string.Empty;

				// Resolved here rather than injected, so a failure to resolve is caught below and
				// no crash file is written.
				string managementDeviceId = ClientServiceLocator.IoC.Resolve<IClientLicenseService>().GetApplicationId();
				
				CrashInfo crashInfo = new CrashInfo(ex, CrashType.UNKNOWN, CrashUtils.GetCrashAttributes(CrashType.UNKNOWN, managementDeviceId, productVersion, this.clientSettingsService.NetworkSettingsUI.IsWfpDriverEnabled, Locations.AgentLogDirectory));
				string crashInfoSerialized = JsonUtils.JsonStringify(crashInfo);
				string crashInfoFilePath = Locations.GetCrashInfoFilePath();
				// The crash info is written as JSON to a file rather than sent, since the process
				// may be terminating and the service call might not complete.
				FileUtils.WriteQuietly(crashInfoFilePath, crashInfoSerialized);

				Logger.Info("The handling of the \"unhandled\" exception has been completed successfully");
			}
			catch (Exception exception)
			{
				// Nothing is rethrown from this handler, so a failure here cannot replace the
				// original exception.
				Logger.Error("An error has been occured while processing unhandled exception: {0}", exception);
			}
		}

		#endregion

		#region Finalizers and Destructors

		/// <summary>
		/// Disposes the service. Removes the UnhandledException event handler.
		/// </summary>
		public void Dispose()
		{
			// Detaches the handler so that a disposed service no longer writes crash files.
			AppDomain.CurrentDomain.UnhandledException -= this.CurrentDomainOnUnhandledException;
		}
		
		#endregion
	}
}
