/*
 * Copies an extension between the UI model and the Sciter-side ExtensionMeta in both directions,
 * each direction being one MapInternal override on the AutoMapper base. The forward direction
 * fills every meta field and prefers localized text, while the reverse writes back only a subset
 * of fields.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using Commons.Mapping;
    using Sollenix.UI.Sciter;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// ExtensionUI to extension meta arrays mapper
    /// </summary>
    [CreatesMappingFor(typeof(ExtensionMeta))]
    [SupportedVersionHash(-197930712)]
    public class ExtensionUIToExtensionMetaScMapper : AutoMapper<Model.ExtensionUI, ExtensionMeta>
    {
        /// <inheritdoc />
        protected override void MapInternal(Model.ExtensionUI source, ExtensionMeta target)
        {
            target.Enabled = source.IsEnabled;
            target.LastUpdateTime = SciterConversionHelper.ToSciter(source.LastUpdateTime);
            // Localized text wins when it is non-empty. A null or empty LocalizedName falls back
            // to the plain Name, and the next line does the same for Description.
            target.Name = string.IsNullOrEmpty(source.LocalizedName) ? source.Name : source.LocalizedName;
            target.Description = string.IsNullOrEmpty(source.LocalizedDescription) ? source.Description : source.LocalizedDescription;
            target.Homepage = source.Homepage;
            target.Version = source.Version;
            target.DownloadUrl = source.Path;
            // Uid comes from Name, not from the localized name, so it stays the same whichever
            // localized text is shown.
            target.Uid = source.Name;
            target.UnsafeCspRequired = source.UnsafeCspRequired;
            ExtensionType extensionType = source.IsStyle ? ExtensionType.Userstyle : ExtensionType.Userscript;
            target.ExtensionType = extensionType;
            target.Content = source.Content;
        }

        /// <inheritdoc />
        protected override void MapInternal(ExtensionMeta source, Model.ExtensionUI target)
        {
            // Homepage, Version, Path, Uid and the extension type are not written back here, so
            // the target keeps whatever values it already held for them.
            target.IsEnabled = source.Enabled;
            target.Description = source.Description;
            target.Name = source.Name;
            target.LastUpdateTime = SciterConversionHelper.FromSciter(source.LastUpdateTime);
            target.UnsafeCspRequired = source.UnsafeCspRequired;
            target.Content = source.Content;
        }
    }
}
