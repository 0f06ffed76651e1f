/*
 * Reads and writes tracking-protection settings for the UI through the client settings service,
 * and counts enabled privacy filters through the filter subscription service; the constructor
 * resolves both from the IoC container. Writes and resets are wrapped in OperationHelper.Run,
 * which receives the action, a localized text and the name of the call made.
 */
using System;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Sciter
{
	public class TrackingProtectionSettingsService : ITrackingProtectionSettingsService
	{
		private void ResolveServices()
		{
			m_FilterSubscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();
			m_ClientSettingsService = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
		}

		public CustomTrackingProtectionSettings GetCustomTrackingProtectionSettings(EmptyValue obj)
		{
			return m_ClientSettingsService.TrackingProtectionSettingsCustomPreset;
		}

		public OperationResult SetCustomTrackingProtectionSettings(CustomTrackingProtectionSettings trackingProtectionSettings)
		{
			// Saves the custom preset through the silent variant of the settings call; the
			// delegate runs only when OperationHelper.Run invokes it.
			return OperationHelper.Run(delegate
			{
				m_ClientSettingsService.SaveTrackingProtectionSettingsCustomPresetSilent(trackingProtectionSettings);
			}, Strings.TrackingProtectionSettingsService_SetCustomTrackingProtectionSettings_Text, "m_ClientSettingsService.SaveTrackingProtectionSettingsCustomPresetSilent");
		}

		public CustomTrackingProtectionSettingsOperationResult ResetCustomTrackingProtectionSettingsToLevel(TrackingSettingsLevelValue obj)
		{
			// Hands OperationHelper.Run both the reset and a reader of the current custom preset;
			// obj.Level is read only when the first delegate runs, not when this method is
			// entered.
			return OperationHelper.Run(() => ResetCustomTrackingProtectionSettingsToLevelInner(obj.Level), () => m_ClientSettingsService.TrackingProtectionSettingsCustomPreset, Strings.TrackingProtectionSettingsService_ResetCustomTrackingProtectionSettingsToLevel_Text, "ResetCustomTrackingProtectionSettingsToLevelInner");
		}

		public OperationResult SetGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings obj)
		{
			return OperationHelper.Run(delegate
			{
				m_ClientSettingsService.GeneralTrackingProtectionSettings = obj;
			}, Strings.TrackingProtectionSettingsService_SetGeneralTrackingProtectionSettings_Text, "SetGeneralTrackingProtectionSettings");
		}

		/// <summary>
		/// Resets the stored custom preset to the level, then reads it back, so the caller gets the
		/// preset as the settings service now holds it.
		/// </summary>
		private CustomTrackingProtectionSettings ResetCustomTrackingProtectionSettingsToLevelInner(TrackingSettingsLevel level)
		{
			m_ClientSettingsService.ResetTrackingProtectionSettingsCustomPresetToLevel(level);
			return m_ClientSettingsService.TrackingProtectionSettingsCustomPreset;
		}

		public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings(EmptyValue obj)
		{
			return m_ClientSettingsService.GeneralTrackingProtectionSettings;
		}

		public UInt32Value GetOtherPrivacyFiltersEnabledCount(EmptyValue obj)
		{
			// Counts installed subscriptions that are Standard, in group 2, enabled, and whose
			// filter id is neither 3 nor 17. For example, four such enabled filters with ids 3, 5,
			// 17 and 20 give 2. The int count is cast to uint for UInt32Value.
			return UInt32Value.Wrap((uint)m_FilterSubscriptionService.InstalledFilterSubscriptions.Count((FilterSubscriptionUI it) => it.Type == FilterSubscriptionType.Standard && it.FilterSubscriptionGroup.GroupId == 2 && it.IsEnabled && it.FilterId != 3 && it.FilterId != 17));
		}

		public TrackingProtectionSettingsService()
		{
			ResolveServices();
		}

		private IClientFilterSubscriptionService m_FilterSubscriptionService;

		private IClientSettingsService m_ClientSettingsService;
	}
}
