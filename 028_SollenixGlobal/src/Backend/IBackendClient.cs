/*
 * Declares the calls a backend client must offer, most keyed by an application id: reports, update
 * checks, status, authentication, registration, licensing, filter metadata, push notifications and
 * support messages. Results come back as DTOs, strings or lists.
 */
using System.Collections.Generic;
using Sollenix.Global.Backend.Dto;
using Sollenix.Global.Model.Application;

namespace Sollenix.Global.Backend
{
	public interface IBackendClient
	{
		void SendUrlReport(string applicationId, string url, string comment, string type);

		UpdateInfoDto CheckForUpdate(string applicationId, string channel, string appName, string version, string locale, bool force);

		ApplicationStatusDto SendStatus(StatusRequest statusRequest);

		AuthStatusDto Authenticate(AuthRequest authRequest);

		string GetEmailFromToken(string accessToken);

		string GetActiveAccessToken(string url);

		/// <summary>
		/// One overload takes a request object and returns an auth status; the other takes email,
		/// consent flag and application id, returning nothing.
		/// </summary>
		AuthStatusDto Register(RegRequest authRequest);

		void Register(string email, bool marketingConsent, string applicationId);

		PremiumInfoDto GetLicenseKey(string applicationId, string authToken);

		FiltersMetaDto GetFiltersMeta();

		List<PushNotificationDto> GetPushNotifications(string applicationId);

		FiltersLocalizationMetaDto GetFiltersLocalization();

		void ResetLicense(string applicationId);

		void Uninstall(string applicationId);

		void SendSupportMessage(string applicationId, string version, string email, string language, string subject, string description, string applicationState, string debugInfo);

		void FlushCache();
	}
}
