/*
 * WCF contract for application updates: checking for and reading the last UpdateInfo, ignoring it,
 * downloading and starting an update, and asking whether a download already exists and what its
 * msi path is. Download and start are one-way, so the caller is not told when they finish, and
 * IsAlreadyDownloaded is the request-reply way to ask about the download.
 */
using System;
using System.ServiceModel;
using Sollenix.Domain.State;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IUpdateService : IDisposable
	{
		[OperationContract]
		UpdateInfo CheckForUpdate();

		[OperationContract]
		UpdateInfo GetLastUpdateInfo();

		[OperationContract(IsOneWay = true)]
		void IgnoreUpdate();

		[OperationContract(IsOneWay = true)]
		void StartDownloadUpdate(UpdateInfo updateInfo);

		[OperationContract(IsOneWay = true)]
		void StartUpdate(UpdateInfo updateInfo, bool withInterface);

		[OperationContract]
		bool IsAlreadyDownloaded();

		[OperationContract]
		string GetMsiPath(UpdateInfo updateInfo);
	}
}
