namespace Sollenix.UI.SciterMapping.Mapping
{
    using System;

    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.UI.Sciter;

    using SolleNix.Sciter.Types;

    /// <summary>
    /// Maps userscript metadata to the extension entry shown in the screen; the name is used as the
    /// uid.
    /// </summary>
    [SupportedVersionHash(-197930712)]
    public class UserscriptMetaMapper : AutoMapper<UserscriptMeta, ExtensionMeta>
    {
        protected override void MapInternal(UserscriptMeta source, ExtensionMeta target)
        {
            target.Uid = source.Name;
            target.Name = source.Name;
            target.Description = source.Description;
            target.Content = source.Content;

            // so if installing extension was opened during this moment, it should look as enabled, otherwise it will look as disabled
            // so the "Enabled" field will be changed when updating the extensions list in the sciter 
            target.Enabled = true;
            // The enabled state set above is a placeholder for display only.
            target.Homepage = source.HomepageUrl;

            target.Version = source.Version;
            target.DownloadUrl = source.DownloadUrl;
            // The update time is stamped at mapping time, not taken from the source.
            target.LastUpdateTime = DateTime.Now.ToSciter();
            target.UnsafeCspRequired = source.UnsafeCspRequired;

            // Styles and userscripts share one entry type, told apart by ExtensionType.
            var extensionType = source.IsStyle ? ExtensionType.Userstyle : ExtensionType.Userscript;
            target.ExtensionType = extensionType;
        }

        protected override void MapInternal(ExtensionMeta source, UserscriptMeta target)
        {
            // The reverse direction relies on the base automatic mapping; only the homepage needs
            // an explicit copy because the property names differ.
            base.MapInternal(source, target);
            target.HomepageUrl = source.Homepage;
        }
    }
}
