/*
 * Caches general settings and applies side effects in the UI process when they are saved. A save
 * writes the settings to the service, switches the UI culture when the chosen language differs
 * from the current one, and then calls SetApplicationStartupParameters. Reloads only fetch the
 * settings and leave the language alone.
 */
using System.Globalization;
using Sollenix.Commons.Culture;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using SolleNix.Utils.Base.Utils;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class GeneralSettingsStorage : ReloadableStorageBase<GeneralSettings, ServiceGeneralSettingsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;
		private readonly IClientUserPreferencesService m_ClientUserPreferencesService;

		public GeneralSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient, IClientUserPreferencesService clientUserPreferencesService) : base(hub)
		{
			m_ApiClient = apiClient;
			m_ClientUserPreferencesService = clientUserPreferencesService;
		}

		protected override void SaveValueInner(GeneralSettings value)
		{
			m_ApiClient.SaveGeneralSettings(value);
			UpdateLanguage(value.ApplicationLanguage);
            m_ApiClient.SetApplicationStartupParameters();
        }

		protected override GeneralSettings GetValueInner()
		{
			return m_ApiClient.GetGeneralSettings();
		}

		private void UpdateLanguage(string applicationLanguage)
		{
			// Example: with current culture en-US, a saved language de-DE sets the culture to
			// de-DE and calls SetLanguage, while an equal name returns here.
			if (StringUtils.Equals(applicationLanguage, Localization.ApplicationLanguage.Name)) return;

			// A null or empty language rebuilds the current culture from its own name instead of
			// passing an empty name.
			Localization.ApplicationLanguage = new CultureInfo(string.IsNullOrEmpty(applicationLanguage) ? Localization.ApplicationLanguage.ToString() : applicationLanguage);
			m_ClientUserPreferencesService.SetLanguage();
		}
	}
}
