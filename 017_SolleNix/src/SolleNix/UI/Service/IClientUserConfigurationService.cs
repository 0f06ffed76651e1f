/*
 * Parses a user configuration URL into an EntireConfiguration.
 */
using Sollenix.Commons.Model.Settings;

namespace Sollenix.UI.Service
{
    public interface IClientUserConfigurationService
    {
        EntireConfiguration ParseSettingUrl(string userConfigurationUrl);
    }
}
