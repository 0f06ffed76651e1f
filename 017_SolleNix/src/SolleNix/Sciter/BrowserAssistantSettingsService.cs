/*
 * Builds the browser assistant settings shown by the Sciter UI and applies the UI's changes to
 * them. GetBrowserAssistantSettings collects the default browser and the other installed browsers
 * from the browser service, converts each to the Sciter Browser type and attaches an extension
 * store link to it. It then adds the legacy assistant flag from the extension service.
 * SetLegacyAssistantStatus writes that flag back to the extension, and InstallBrowserAssistant
 * opens the extension store for the default browser. The three client services are resolved from
 * the service locator in the constructor, and every public method uses them.
 */
using Sollenix.Commons.Mapping;
using Sollenix.UI;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using Sollenix.UI.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Sciter.Types;
using Google.Protobuf.Collections;

namespace SolleNix.Sciter
{
    [CreatesMappingFor(typeof(BrowserAssistantSettings))]
    public class BrowserAssistantSettingsService : IBrowserAssistantSettingsService
    {
        private IClientBrowserService m_BrowserService;

        private IClientExtensionService m_ExtensionService;
        
        private IClientBrowserAssistantService m_ClientBrowserAssistantService;

        private void ResolveServices()
        {
            m_BrowserService = ClientServiceLocator.IoC.Resolve<IClientBrowserService>();
            m_ExtensionService = ClientServiceLocator.IoC.Resolve<IClientExtensionService>();
            m_ClientBrowserAssistantService = ClientServiceLocator.IoC.Resolve<IClientBrowserAssistantService>();
        }

        public BrowserAssistantSettings GetBrowserAssistantSettings(EmptyValue obj)
        {
            // The default browser is fetched first so that CreateBrowserAssistantSettings receives
            // a non-null value; the legacy flag is filled in afterwards on the finished object.
            Browser defaultBrowser = GetDefaultBrowserForSciter();
            BrowserAssistantSettings result = CreateBrowserAssistantSettings(defaultBrowser);

            ConfigureLegacyAssistantSettings(result);

            return result;
        }

        private Browser GetDefaultBrowserForSciter()
        {
            var defaultBrowser = m_BrowserService.GetDefaultBrowser();
            // A missing default browser becomes an empty Browser, so the UI still gets a
            // DefaultBrowser object and not null.
            if (defaultBrowser == null)
            {
                Logger.Info("Default browser is null");
                return new Browser();
            }
            
            return ConvertToBrowserScWithLink(defaultBrowser);
        }

        /// <summary>
        /// Shared by the default-browser and other-browsers paths, so every browser sent to the UI
        /// has its store link computed the same way, from the converted Sciter name.
        /// </summary>
        private static Browser ConvertToBrowserScWithLink(Sollenix.Global.Model.Protobuf.Browser browser)
        {
            var browserSc = browser.ToSciter<Sollenix.Global.Model.Protobuf.Browser, Browser>();
            browserSc.BrowserExtensionStoreLink = BrowserExtensionUtils.GetExtensionUrl(browserSc.Name);
            
            return browserSc;
        }

        /// <summary>
        /// Wraps the converted browsers in a BrowsersList, because OtherBrowsers is a message
        /// holding a repeated Browsers field and not a bare list.
        /// </summary>
        private BrowserAssistantSettings CreateBrowserAssistantSettings(Browser defaultBrowser)
        {
            var otherBrowsers = GetOtherBrowsers();
            var browsersList = new BrowsersList
            {
                Browsers = { otherBrowsers }
            };

            return new BrowserAssistantSettings
            {
                DefaultBrowser = defaultBrowser ?? new Browser(),
                OtherBrowsers = browsersList
            };
        }

        private RepeatedField<Browser> GetOtherBrowsers()
        {
            var browsers = m_BrowserService.GetOtherBrowsers();
            var otherBrowsers = new RepeatedField<Browser>();

            // When the browser service returns null, the UI receives an empty list; otherwise each
            // browser is converted in the order the service gives them.
            if (browsers == null)
            {
                return new RepeatedField<Browser>();
            }

            foreach (var browser in browsers)
            {
                var browserSc = ConvertToBrowserScWithLink(browser);
                otherBrowsers.Add(browserSc);
            }

            return otherBrowsers;
        }

        private void ConfigureLegacyAssistantSettings(BrowserAssistantSettings settings)
        {
            var legacyExt = m_ExtensionService.LegacyAssistantExtension;
            if (legacyExt == null)
            {
                // Clearing leaves the field unset instead of false. A missing legacy extension can
                // therefore be told apart from one that exists but is disabled.
                settings.ClearEnableLegacyAssistant();
                return;
            }
            
            settings.EnableLegacyAssistant = legacyExt.IsEnabled;
        }

        public EmptyValue SetLegacyAssistantStatus(BoolValue obj)
        {
            var legacyExt = m_ExtensionService.LegacyAssistantExtension;
            // If no legacy extension exists, the requested value is dropped and the call still
            // returns EmptyValue, so the UI gets no error.
            if (legacyExt != null)
            {
                legacyExt.IsEnabled = obj.Value;
            }
            
            return EmptyValue.Instance;
        }

        public EmptyValue InstallBrowserAssistant(EmptyValue obj)
        {
            // Uses the default browser's name as reported by the browser service, which is the
            // same source GetBrowserAssistantSettings uses to build the store link.
            var browserName = m_BrowserService.GetDefaultBrowser().Name;
            m_ClientBrowserAssistantService.OpenExtensionStoreForBrowser(browserName);
            
            return EmptyValue.Instance;
        }
        
        public BrowserAssistantSettingsService()
        {
            ResolveServices();
        }
    }
}
