/*
 * Keeps the UI extensions settings model in step with two settings storages and with the extension
 * service's list. The base class maps both storages into the value. The extension list is rebuilt
 * on its own, whenever the service reports that its Extensions property changed or a full reload
 * runs. The property-change handler is detached during a save and attached again once the saved
 * value is in place.
 */
using System.ComponentModel;
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.UI.Model;
using Sollenix.UI.Models;
using Sollenix.UI.Sciter;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.Global.Model.Settings;
using TinyMessenger;
using SciterExtensionsSettings = SolleNix.Sciter.Types.ExtensionsSettings;
using SciterExtensions = SolleNix.Sciter.Types.Extensions;
using SciterExtensionMeta = SolleNix.Sciter.Types.ExtensionMeta;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class ExtensionsSettingsScMappingService : SciterModelMappingServiceBase<SciterExtensionsSettings>
    {
        private readonly IClientExtensionService m_ExtensionService;

        public ExtensionsSettingsScMappingService(IConsumer<SciterExtensionsSettings> consumer,
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IReloadableStorage<UserscriptSettings> userscriptSettingsProvider,
            IClientExtensionService extensionService,
            ITinyMessengerHub hub) : base(consumer, hub)
        {
            UseReloadableStorage(protectionSettingsProvider);
            UseReloadableStorage(userscriptSettingsProvider);

            m_ExtensionService = extensionService;

            // Attached here, detached in DoBeforeSaveValue and Dispose, and attached again by
            // DoAfterSaveValue, so each save cycle ends with one subscription.
            m_ExtensionService.PropertyChanged += OnExtensionsChanged;
        }

        private void OnExtensionsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored; only a change of the Extensions list
            // rebuilds the value and raises Reloaded.
            if (e.PropertyName != nameof(IClientExtensionService.Extensions))
            {
                return;
            }

            ReloadExtensions();
            OnReloaded();
        }


        protected override void DoBeforeSaveValue()
        {
            base.DoBeforeSaveValue();
            // Detached while the base marks storages as pending and assigns the saved value, so a
            // list change raised in that span cannot replace the value being saved.
            m_ExtensionService.PropertyChanged -= OnExtensionsChanged;
        }

        protected override void DoAfterSaveValue()
        {
            base.DoAfterSaveValue();
            m_ExtensionService.PropertyChanged += OnExtensionsChanged;
        }

        [CreatesMappingFor(typeof(SciterExtensions))]
        private void ReloadExtensions()
        {
            // A fresh container is filled each time and then swapped into a clone of the current
            // value, so extensions that left the service do not remain in the value.
            var extensions =  new SciterExtensions();

            m_ExtensionService.Extensions.MapToSciter<ExtensionUI, SciterExtensionMeta>(extensions.Extensions_);

            ReplaceValue(
                nextValue =>
                    {
                        nextValue.Extensions = extensions;
                    });
        }

        protected override void ReloadInner()
        {
            // The extension list is rebuilt before the base runs the storage reload actions and
            // raises Reloaded, so the notification carries the new list.
            ReloadExtensions();
            base.ReloadInner();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Detached after the base has unhooked the storages.
            m_ExtensionService.PropertyChanged -= OnExtensionsChanged;
        }
    }
}
