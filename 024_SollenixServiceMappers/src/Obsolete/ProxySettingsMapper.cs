/*
 * Converts proxy settings both ways between the global settings model and the service model. The
 * proxy mode enum goes through switch helpers. The manual host, port, credentials and proxy type
 * are flat fields on the global side but sit in a nested ManualProxyConfiguration on the service
 * side, where the port is a string.
 */
using System;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Mappers.Obsolete
{
    using ServiceProxySettings = Models.ProxySettings;

	public class ProxySettingsMapper : MapperBase<ProxySettings, ServiceProxySettings>
	{
		protected override void MapInternal(ProxySettings source, ServiceProxySettings target)
		{
			// The mode is set before the early return, so every mode carries over; global values
			// outside the listed cases become NoProxy.
			target.ProxySettingsType = MapProxySettingTypeServiceModel(source.ProxySettingsType);

			// Only Manual gets a ManualProxyConfiguration; for any other mode,
			// target.ManualProxyConfiguration is left untouched.
			if (source.ProxySettingsType != ProxySettingsType.Manual)
			{
				return;
			}

			// Null strings become empty, and the int port becomes text, so 8080 gives "8080".
			var manualConfig = new Models.ManualProxyConfiguration
				               {
					               Server = source.ProxyHost ?? string.Empty,
					               Port = source.ProxyPort.ToString(),
					               Username = source.ProxyUser ?? string.Empty,
					               Password = source.ProxyPassword ?? string.Empty,
					               ProxyType = MapProxyTypeServiceModel(source.ProxyType),
				               };

			target.ManualProxyConfiguration = manualConfig;
		}

		protected override void MapInternal(ServiceProxySettings source, ProxySettings target)
		{
			target.ProxySettingsType = MapProxySettingTypeGlobalModel(source.ProxySettingsType);

			Models.ManualProxyConfiguration manualConfig = source.ManualProxyConfiguration;
			// Fields are copied whenever a configuration exists, whatever the mode; without one,
			// the target's host, port, credentials and type stay as they were.
			if (manualConfig == null)
			{
				return;
			}

			target.ProxyHost = manualConfig.Server;
			// A port that does not parse, such as "abc" or an empty string, leaves the out value
			// at 0, so ProxyPort becomes 0.
			int.TryParse(manualConfig.Port, out int port);
			target.ProxyPort = port;
			target.ProxyUser = manualConfig.Username;
			target.ProxyPassword = manualConfig.Password;
			target.ProxyType = MapProxyTypeGlobalModel(manualConfig.ProxyType);
		}

		private static Models.ProxySettingsType MapProxySettingTypeServiceModel(ProxySettingsType type)
		{
			switch (type)
			{
				case ProxySettingsType.UserDefined:
					return Models.ProxySettingsType.UserDefined;
				case ProxySettingsType.SystemDefault:
					return Models.ProxySettingsType.SystemDefault;
				case ProxySettingsType.Manual:
					return Models.ProxySettingsType.Manual;
				default:
					return Models.ProxySettingsType.NoProxy;
			}
		}

		private static ProxySettingsType MapProxySettingTypeGlobalModel(Models.ProxySettingsType type)
		{
			switch (type)
			{
				case Models.ProxySettingsType.UserDefined:
					return ProxySettingsType.UserDefined;
				case Models.ProxySettingsType.SystemDefault:
					return ProxySettingsType.SystemDefault;
				case Models.ProxySettingsType.Manual:
					return ProxySettingsType.Manual;
				// Any service value not matched above, NoProxy included, comes back as
				// UserDefined.
				default:
					return ProxySettingsType.UserDefined;
			}
		}

		/// <summary>
		/// Both sides use Models.ProxyType, so the value passes through unchanged.
		/// </summary>
		private static Models.ProxyType MapProxyTypeServiceModel(Models.ProxyType type)
		{
			return type;
		}

		private static Models.ProxyType MapProxyTypeGlobalModel(Models.ProxyType type)
		{
			return type;
		}
	}
}
