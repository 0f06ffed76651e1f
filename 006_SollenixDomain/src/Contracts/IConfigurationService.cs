/*
 * Declares the WCF contract for reading and changing service settings: the password, the common,
 * antibanner, antiphishing, network and parental-control configuration, browsers, antiphishing
 * filters, SSL exclusions, listed domains and Windows users. Each whole configuration object has a
 * request-reply Get and a one-way Update that takes the complete new object. A caller must
 * therefore read, change and send back the whole object rather than single fields, and the call
 * itself does not tell it whether the update was applied. Item lists follow a different pattern:
 * Add returns an int, while Update and Remove return a bool.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sollenix.Domain.ParentalControl;
using Sollenix.Domain.Safebrowsing;
using Sollenix.Domain.Settings;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IConfigurationService : IDisposable
	{
		/// <summary>
		/// The old password goes with the new one, and the bool result is the only success signal.
		/// </summary>
		[OperationContract]
		bool SetPassword(string oldPassword, string newPassword);

		[OperationContract]
		bool CheckPassword(string password);

		[OperationContract]
		CommonConfiguration GetCommonConfiguration();

		[OperationContract(IsOneWay = true)]
		void UpdateCommonConfiguration(CommonConfiguration newConfiguration);

		[OperationContract]
		AntibannerConfiguration GetAntibannerConfiguration();

		[OperationContract(IsOneWay = true)]
		void UpdateAntibannerConfiguration(AntibannerConfiguration newConfiguration);

		[OperationContract]
		AntiphishingConfiguration GetAntiphishingConfiguration();

		[OperationContract(IsOneWay = true)]
		void UpdateAntiphishingConfiguration(AntiphishingConfiguration newConfiguration);

		[OperationContract]
		NetworkConfiguration GetNetworkConfiguration();

		[OperationContract(IsOneWay = true)]
		void UpdateNetworkConfiguration(NetworkConfiguration newConfiguration);

		[OperationContract]
		Browser[] GetBrowsers();

		[OperationContract(IsOneWay = true)]
		void UpdateBrowsers(Browser[] browsers);

		[OperationContract]
		IEnumerable<AntiphishingFilter> GetAntiphishingFilters();

		[OperationContract]
		bool CheckAntiphishingStatus();

		/// <summary>
		/// The antiphishing filter is picked by its name string, not by an id.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void SetAntiphishingFilterStatus(string filterNmae, bool isEnabled);

		[OperationContract]
		List<SslExclusion> GetSslExclusions();

		[OperationContract]
		bool UpdateSslExclusion(SslExclusion sslExclusion);

		[OperationContract]
		int AddSslExclusion(SslExclusion sslExclusion);

		[OperationContract]
		bool RemoveSslExclusion(SslExclusion sslExclusion);

		[OperationContract]
		ParentalControlConfiguration GetParentalControlConfiguration();

		[OperationContract(IsOneWay = true)]
		void UpdateParentalControlConfiguration(ParentalControlConfiguration newConfiguration);

		[OperationContract]
		IEnumerable<ParentalControlListedDomain> GetListedDomains();

		[OperationContract]
		bool CheckParentalControlStatus();

		[OperationContract]
		bool UpdateListedDomain(ParentalControlListedDomain parentalControlListedDomain);

		[OperationContract]
		int AddUserListedDomain(ParentalControlListedDomain parentalControlListedDomain);

		[OperationContract]
		bool RemoveListedDomain(ParentalControlListedDomain parentalControlListedDomain);

		[OperationContract]
		WindowsUserInfo[] GetWindowsUsers();

		/// <summary>
		/// Unlike the one-way Update methods, this void call is request-reply, so the caller waits
		/// for it and receives its faults.
		/// </summary>
		[OperationContract]
		void ChangeWindowsUserState(string name, bool status);
	}
}
