/*
 * Copies the manual proxy host, port, user and password. The port is an int in the model and a
 * string in the UI.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(ManualProxyConfiguration))]
    [SupportedVersionHash(-692422720)]
    public class ProxySettingsToManualProxyConfigurationMapper : AutoMapper<Global.Model.Settings.ProxySettings, ManualProxyConfiguration>
    {
        protected override void MapInternal(Global.Model.Settings.ProxySettings source, ManualProxyConfiguration target)
        {
            // For example, 8080 becomes "8080".
            target.Port = source.ProxyPort.ToString();
            target.Password = source.ProxyPassword;
            target.Username = source.ProxyUser;
            target.Server = source.ProxyHost;
        }

        protected override void MapInternal(ManualProxyConfiguration source, Global.Model.Settings.ProxySettings target)
        {
            // int.Parse turns "8080" into 8080. It throws on null, empty or non-numeric text, and
            // on values outside the int range.
            target.ProxyPort = int.Parse(source.Port);
            target.ProxyPassword = source.Password;
            target.ProxyUser = source.Username;
            target.ProxyHost = source.Server;
        }
    }
}
