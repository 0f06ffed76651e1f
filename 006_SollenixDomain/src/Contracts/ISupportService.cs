/*
 * WCF contract for support actions: checking a proposed network configuration, ignoring an
 * application conflict, and sending support messages or feedback. Only the network check and the
 * support message return a bool; the other three are one-way, so the caller learns nothing about
 * their outcome.
 */
using System;
using System.ServiceModel;
using Sollenix.Domain.Settings;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface ISupportService : IDisposable
	{
		[OperationContract]
		bool CheckNetworkConfiguration(NetworkConfiguration networkConfiguration);

		[OperationContract(IsOneWay = true)]
		void IgnoreApplicationConflict(AppConflictCheck appConflictCheck);

		[OperationContract]
		bool SendSupportMessage(string subject, string description, string email, bool includeDiagnosticsReport);

		[OperationContract(IsOneWay = true)]
		void SendSiteWithAdsFeedback(string text);

		[OperationContract(IsOneWay = true)]
		void SendPhishingFeedback(string text);
	}
}
