/*
 * WCF contract through which a client registers, reads events and the service status for an agent
 * id, and unregisters. Unregister is one-way, so it returns before the service has acted on it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sollenix.Commons;
using SolleNix.Utils.Ipc;

namespace Sollenix.Domain.Contracts
{
	[NetDataContractFormat]
	[ServiceContract]
	public interface ICommunicationService : IDisposable
	{
		[OperationContract]
		string Register();

		[OperationContract(IsOneWay = true)]
		void Unregister(string agentId, bool shoudStopFiltering);

		[OperationContract]
		IEnumerable<EventArgs> GetEvents(string agentId);

		[OperationContract]
		ServiceStatus GetServiceStatus();
	}
}
