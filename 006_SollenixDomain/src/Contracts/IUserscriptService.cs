/*
 * WCF contract for managing userscripts, which are addressed by name except at installation, where
 * a file path is given. Install, uninstall, switch and restore are one-way, so a bad name or path
 * raises no fault at the caller. ReloadUserscript and SaveNewUserscriptContent return nothing but
 * are request-reply, so the caller waits for them and sees their faults.
 */
using System;
using System.ServiceModel;
using Sollenix.Domain.Userscripts;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IUserscriptService : IDisposable
	{
		[OperationContract]
		UserscriptInfo[] GetInstalledUserscripts();

		[OperationContract(IsOneWay = true)]
		void InstallUserscript(string path);

		[OperationContract(IsOneWay = true)]
		void UninstallUserscript(string name);

		[OperationContract(IsOneWay = true)]
		void SwitchUserscriptStatus(string name);

		[OperationContract(IsOneWay = true)]
		void RestoreDefaultUserscripts();

		[OperationContract]
		UserscriptInfo[] CheckForUserscriptsUpdates();

		[OperationContract]
		UserscriptInfo GetAssistantUserscript();

		[OperationContract]
		void ReloadUserscript(string name);

		[OperationContract]
		void SaveNewUserscriptContent(string scriptName, string newContent);
	}
}
