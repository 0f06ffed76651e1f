using Sollenix.Global.Localization;
using Sollenix.Commons;
namespace Sollenix.Filter.Properties
{


    /// <summary>
    ///    Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static SingleFolderResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static SingleFolderResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    SingleFolderResourceManager temp = new SingleFolderResourceManager("Sollenix.Filter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string blocked_page
        {
            get
            {
                return ResourceManager.GetString("blocked_page", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_backButton
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_backButton", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_enterPasswordButton
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_enterPasswordButton", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_enterPasswordTitle
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_enterPasswordTitle", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_inappropriateSiteTitle
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_inappropriateSiteTitle", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_noPasswordHeader
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_noPasswordHeader", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_passwordPlaceholder
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_passwordPlaceholder", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_title
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_title", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_why
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_why", resourceCulture);
            }
        }

        internal static string BlockedByParentalControl_whyTrigger
        {
            get
            {
                return ResourceManager.GetString("BlockedByParentalControl_whyTrigger", resourceCulture);
            }
        }

        internal static string BlockedPage_blockedText
        {
            get
            {
                return ResourceManager.GetString("BlockedPage_blockedText", resourceCulture);
            }
        }

        internal static string BlockedPage_goBackButton
        {
            get
            {
                return ResourceManager.GetString("BlockedPage_goBackButton", resourceCulture);
            }
        }

        internal static string BlockedPage_ruleParagraph
        {
            get
            {
                return ResourceManager.GetString("BlockedPage_ruleParagraph", resourceCulture);
            }
        }

        internal static string BlockedPage_title
        {
            get
            {
                return ResourceManager.GetString("BlockedPage_title", resourceCulture);
            }
        }

        internal static string api_min
        {
            get
            {
                return ResourceManager.GetString("api_min", resourceCulture);
            }
        }

        internal static string injection_min
        {
            get
            {
                return ResourceManager.GetString("injection_min", resourceCulture);
            }
        }

        internal static string content_script
        {
            get
            {
                return ResourceManager.GetString("content_script", resourceCulture);
            }
        }

        internal static string error_page
        {
            get
            {
                return ResourceManager.GetString("error_page", resourceCulture);
            }
        }

        internal static string ErrorPage_header
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_header", resourceCulture);
            }
        }

        internal static string ErrorPage_showDetails
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_showDetails", resourceCulture);
            }
        }

        internal static string ErrorPage_suggestion1
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_suggestion1", resourceCulture);
            }
        }

        internal static string ErrorPage_suggestion2
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_suggestion2", resourceCulture);
            }
        }

        internal static string ErrorPage_suggestion3
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_suggestion3", resourceCulture);
            }
        }

        internal static string ErrorPage_suggestion4
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_suggestion4", resourceCulture);
            }
        }

        internal static string ErrorPage_suggestionsHeader
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_suggestionsHeader", resourceCulture);
            }
        }

        internal static string ErrorPage_summary
        {
            get
            {
                return ResourceManager.GetString("ErrorPage_summary", resourceCulture);
            }
        }

        internal static string filter_subscription_intercept_page
        {
            get
            {
                return ResourceManager.GetString("filter_subscription_intercept_page", resourceCulture);
            }
        }

        internal static string parental
        {
            get
            {
                return ResourceManager.GetString("parental", resourceCulture);
            }
        }

        internal static string safebrowsing
        {
            get
            {
                return ResourceManager.GetString("safebrowsing", resourceCulture);
            }
        }

        internal static string Safebrowsing_advancedButton
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_advancedButton", resourceCulture);
            }
        }

        internal static string Safebrowsing_blockHeader
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_blockHeader", resourceCulture);
            }
        }

        internal static string Safebrowsing_goBackButton
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_goBackButton", resourceCulture);
            }
        }

        internal static string Safebrowsing_malware
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_malware", resourceCulture);
            }
        }

        internal static string Safebrowsing_malwareDescription
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_malwareDescription", resourceCulture);
            }
        }

        internal static string Safebrowsing_moreInfoButton
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_moreInfoButton", resourceCulture);
            }
        }

        internal static string Safebrowsing_phishing
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_phishing", resourceCulture);
            }
        }

        internal static string Safebrowsing_phishingDescription
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_phishingDescription", resourceCulture);
            }
        }

        internal static string Safebrowsing_proceedAnywayButton
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_proceedAnywayButton", resourceCulture);
            }
        }

        internal static string Safebrowsing_safebrowsingTitle
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_safebrowsingTitle", resourceCulture);
            }
        }

        internal static string Safebrowsing_title
        {
            get
            {
                return ResourceManager.GetString("Safebrowsing_title", resourceCulture);
            }
        }

        internal static string stealth
        {
            get
            {
                return ResourceManager.GetString("stealth", resourceCulture);
            }
        }

        /// <summary>
        ///  Ищет локализованный ресурс типа System.Byte[].
        /// </summary>
        internal static byte[] transparent
        {
            get
            {
                object obj = ResourceManager.GetObject("transparent", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static string userscriptTemplate
        {
            get
            {
                return ResourceManager.GetString("userscriptTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///  Ищет локализованный ресурс типа System.Byte[].
        /// </summary>
        internal static byte[] video_mp4
        {
            get
            {
                object obj = ResourceManager.GetObject("video_mp4", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
