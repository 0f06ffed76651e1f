/*
 * Fetches the installed programs for the current client environment through the application API
 * client and maps each entry into a UI model, logging when it starts and finishes. A null reply is
 * turned into an exception, and any failure is logged and rethrown to the caller.
 */
namespace Sollenix.UI.Service.Impl
{
	using System;
	using System.Collections.Generic;
	using System.ServiceProcess;

	using Sollenix.Commons.Platform;
	using Sollenix.Commons.Utils;
	using Sollenix.Global.Model.Application;
	using Sollenix.Global.Model.Enums;
	using Sollenix.Global.Settings;
	using Sollenix.Ipc.Client;
	using Sollenix.UI.Model;
	using Sollenix.Ipc.Contract;

	/// <summary>
	/// Windows managment service class
	/// </summary>
	public class ClientWindowsManagmentService : IClientWindowsManagmentService
	{
		#region Fields

		private readonly IApplicationApiClient apiClient;

		#endregion

		#region Constructors

		/// <summary>
		/// Windows managment service for client
		/// </summary>
		/// <param name="apiClient">Application API Client</param>
		public ClientWindowsManagmentService(IApplicationApiClient apiClient)
		{
			this.apiClient = apiClient;
		}

		#endregion

		#region IWindowsManagmentService methods

		/// <summary>
		/// Gets the list of installed applications
		/// </summary>
		/// <returns>List of installed applications</returns>
		public List<FilteredApplicationUI> GetInstalledApplications()
		{
			try
			{
				Logger.Info("ClientWindowsManagmentService.GetInstalledApplications: Starting");
			
				// The client environment is read again on each call, so every request carries its
				// current value.
				var installedApps = this.apiClient.GetInstalledPrograms(ClientEnvironmentSettings.GetClientEnvironment());
			
				// A null list counts as failure, not as no programs; an empty list passes through
				// and yields an empty result.
				if (installedApps == null)
				{
					throw new Exception("Cannot get installed programs");
				}
			
				// ConvertAll builds a new list with one UI item per entry, in the same order.
				var result = installedApps.ConvertAll(x => new FilteredApplicationUI()
				{
					Name = x.Name,
					IsEnabled = x.IsEnabled,
					FileDescription = x.FileDescription,
					ApplicationType = x.ApplicationType,
					AbsolutePath = x.AbsolutePath,
					InstalledConditions = x.InstalledConditions,
					ExecutableNames = x.ExecutableNames,
				});
			
				Logger.Info("ClientWindowsManagmentService.GetInstalledApplications: Finished");
				
				return result;
			}
			catch (Exception ex)
			{
				Logger.Error("Cannot get Installed applications. Error:{0}", ex);
				// The bare throw keeps the original stack trace, so the caller gets the same
				// exception that was logged.
				throw;
			}
		}

		#endregion
	}
}
