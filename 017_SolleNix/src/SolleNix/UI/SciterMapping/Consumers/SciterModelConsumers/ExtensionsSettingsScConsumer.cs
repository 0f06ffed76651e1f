/*
 * Applies an ExtensionsSettings value from the UI to the client's installed extensions, then hands
 * the value to the base consumer, which the constructor registers with the userscript and
 * protection settings storages as destinations. The service's current extension list is
 * snapshotted once. Extensions whose name matches no incoming Uid are removed, and incoming
 * entries with no matching name are installed. Snapshot entries that still match then get their
 * enabled flag and content copied from the incoming data. Metadata for new installs is parsed from
 * script content when there is any, and otherwise built from the fields of the incoming entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.UI.Annotations;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.Service;

namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using Extensions = SolleNix.Sciter.Types.Extensions;
    using Exception = System.Exception;
    public class ExtensionsSettingsScConsumer : SciterModelConsumerBase<ExtensionsSettings>
    {
        private readonly IClientExtensionService m_ClientExtensionService;

        public ExtensionsSettingsScConsumer(IReloadableStorage<UserscriptSettings> userscriptSettingsProvider,
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IClientExtensionService clientExtensionService)
        {
            AddDestinationStorage(userscriptSettingsProvider);
            AddDestinationStorage(protectionSettingsProvider);

            m_ClientExtensionService = clientExtensionService;
        }

        /// <summary>
        /// Extensions are reconciled before base.OnValueConsumed runs, so the extension service is
        /// updated before the value goes on to the base consumer.
        /// </summary>
        protected override void OnValueConsumed([NotNull] ExtensionsSettings value)
        {
            ConsumeExtensions(value.Extensions);
            base.OnValueConsumed(value);
        }

        /// <summary>
        /// The snapshot is materialized with ToList before any removal or install, so both diffs
        /// compare against the same starting state. The final sync walks that same snapshot, so
        /// newly installed extensions are not touched by it. Removed ones are still in it, but they
        /// find no matching Uid and are skipped.
        /// </summary>
        private void ConsumeExtensions([NotNull] Extensions extensions)
        {
            // Extensions that were in source model
            var extensionsSource = m_ClientExtensionService.Extensions.ToList();

            // Extensions that should be removed
            var extensionsToRemove = GetExtensionsToRemove(extensionsSource, extensions);

            // Extensions that should be installed
            var extensionsToInstallMeta = GetExtensionsToInstallMeta(extensionsSource, extensions);

            RemoveExtensions(extensionsToRemove);
            InstallExtensions(extensionsToInstallMeta);

            SyncSourceExtensionStates(extensions, extensionsSource);
        }

        /// <summary>
        /// Matching compares the existing extension's Name with the incoming Uid. An empty incoming
        /// list makes All true for every entry, so every existing extension is removed.
        /// </summary>
        private List<ExtensionUI> GetExtensionsToRemove(List<ExtensionUI> extensionsSource, Extensions extensions) =>
            extensionsSource
                .Where(extensionUi => extensions.Extensions_.All(meta => extensionUi.Name != meta.Uid))
                .ToList();

        /// <summary>
        /// Example: existing names {a, b} and incoming Uids {b, c} give only c to install here,
        /// while GetExtensionsToRemove gives a.
        /// </summary>
        private List<UserscriptMeta> GetExtensionsToInstallMeta(List<ExtensionUI> extensionsSource, Extensions extensions)
        {
            var existingExtensionKeys = extensionsSource.Select(it => it.Name).ToList();

            return extensions.Extensions_
                .Where(meta => !existingExtensionKeys.Contains(meta.Uid))
                .Select(GetUserscriptMeta)
                .ToList();
        }

        private void RemoveExtensions(List<ExtensionUI> extensionsToRemove)
        {
            foreach (var extensionToRemove in extensionsToRemove)
            {
                m_ClientExtensionService.RemoveExtension(extensionToRemove);
            }
        }

        private void InstallExtensions(List<UserscriptMeta> extensionsToInstallMeta)
        {
            foreach (var extensionMeta in extensionsToInstallMeta)
            {
                m_ClientExtensionService.InstallExtensionFromMeta(extensionMeta);
            }
        }

        private void SyncSourceExtensionStates(Extensions extensions, List<ExtensionUI> extensionsSource)
        {
            foreach (var extension in extensionsSource)
            {
                // If the incoming list holds duplicate Uids, FirstOrDefault makes the first one
                // win.
                var existingMeta = extensions.Extensions_.FirstOrDefault(it => it.Uid == extension.Name);
                if (existingMeta != null)
                {
                    extension.IsEnabled = existingMeta.Enabled;
                    extension.Content = existingMeta.Content;
                }
            }
        }

        /// <summary>
        /// Parsing the script content is tried first. The fallback copies fields straight from the
        /// UI entry, mapping a Userstyle type to IsStyle.
        /// </summary>
        private UserscriptMeta GetUserscriptMeta(SolleNix.Sciter.Types.ExtensionMeta extensionMeta)
        {
            var userscriptMeta = TryGetUserscriptMetaFromContent(extensionMeta);
            if (userscriptMeta == null)
            {
                Logger.Warn("This extension hasn't Content. Extension: \"{0}\"", extensionMeta.Name);
                userscriptMeta = ToUserscriptMeta(extensionMeta);
            }

            return userscriptMeta;
        }

        private UserscriptMeta ToUserscriptMeta(SolleNix.Sciter.Types.ExtensionMeta extensionMeta)
        {
            return new UserscriptMeta
            {
                Name = extensionMeta.Name,
                Description = extensionMeta.Description,
                Version = extensionMeta.Version,
                Content = extensionMeta.Content,
                HomepageUrl = extensionMeta.Homepage,
                UnsafeCspRequired = extensionMeta.UnsafeCspRequired,
                IsStyle = extensionMeta.ExtensionType == ExtensionType.Userstyle,
                DownloadUrl = extensionMeta.DownloadUrl
            };
        }

        private UserscriptMeta TryGetUserscriptMetaFromContent(SolleNix.Sciter.Types.ExtensionMeta extensionMeta)
        {
            var content = extensionMeta.Content;

            if (string.IsNullOrEmpty(content))
            {
                Logger.Verbose("This extension hasn't Content. Extension: \"{0}\"", extensionMeta.Name);
                return null;
            }

            try
            {
                // A non-empty download URL is what allows the service to accept metadata it does
                // not recognize in the content.
                var unknownMetaAllowed = !string.IsNullOrEmpty(extensionMeta.DownloadUrl);
                var metaFromContent = m_ClientExtensionService.GetUserscriptMetaFromContent(content,
                    unknownMetaAllowed, extensionMeta.DownloadUrl);
                if (metaFromContent != null)
                {
                    return metaFromContent;
                }

                Logger.Warn("This extension has invalid Content. Extension: \"{0}\"", extensionMeta.Name);
            }
            catch (Exception ex)
            {
                // Exceptions from parsing are logged and swallowed, so the method returns null and
                // GetUserscriptMeta falls back to copying fields instead of aborting the whole
                // reconcile.
                Logger.QuietWarn(ex, "Unexpected exception what was thrown when extensionMeta creating. ExtensionName: {0}.", extensionMeta.Name);
            }

            return null;
        }
    }
}
