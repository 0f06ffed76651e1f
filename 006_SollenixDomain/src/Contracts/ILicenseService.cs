/*
 * WCF contract for license state: reading, resetting and checking each return a full LicenseInfo,
 * while entering a key returns only the resulting LicenseStatus value.
 */
using System;
using System.ServiceModel;
using Sollenix.Domain.State;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface ILicenseService : IDisposable
	{
		[OperationContract]
		LicenseInfo GetLicenseInfo();

		[OperationContract]
		string GetAffiliateId();

		[OperationContract]
		LicenseInfo ResetLicense();

		[OperationContract]
		LicenseInfo CheckLicenseStatus();

		[OperationContract]
		LicenseStatus EnterLicenseKey(string licenseKey);
	}
}
