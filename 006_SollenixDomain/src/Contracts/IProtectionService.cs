/*
 * WCF contract for reading and setting the protection state, setting it temporarily and reading
 * the previous state.
 */
using System;
using System.ServiceModel;
using Sollenix.Domain.State;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IProtectionService : IDisposable
	{
		[OperationContract]
		ProtectionState GetProtectionState();

		[OperationContract]
		void SetProtectionState(ProtectionState state);

		[OperationContract]
		ProtectionState GetPreviousProtectionState();

		[OperationContract]
		void SetProtectionStateTemporary(ProtectionState state);

		[OperationContract]
		void DisableTemporary();

		/// <summary>
		/// This member has no OperationContract attribute, so WCF leaves it out of the service
		/// contract.
		/// </summary>
		ProtectionState GetTemporaryEnabledState();
	}
}
