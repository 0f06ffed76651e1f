/*
 * Describes one selectable option in a rule-generation dialog: a fixed option value, a fixed
 * enabled state, a checkable flag with change notification, and a display title. The title for
 * Appname is built once in the constructor from the supplied application name. Every other
 * option's title is looked up in a static map of resource strings.
 */
namespace Sollenix.UI.Model
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using SolleNix.Utils.Wpf;
    using Commons.Model.Enums;
    using Sollenix.UI.Annotations;
    using Properties;

    /// <summary>
    /// Rule generation option
    /// </summary>
    public class GenerationOptionInfo : AbstractNotifyPropertyChanged
    {
        /// <summary>
        /// Appname is not in this map; Title handles it with its own format. Any other
        /// value missing here throws KeyNotFoundException in Title.
        /// </summary>
        private static readonly Dictionary<RuleGenerationOptions, string> OPTIONS_NAMING = new Dictionary
            <RuleGenerationOptions, string>
        {
            { RuleGenerationOptions.AllDomains, Resources.AddRuleDialogOptionAllWebsites },
            { RuleGenerationOptions.Important, Resources.AddRuleDialogOptionImportant },
            { RuleGenerationOptions.Thirdparty, Resources.AddRuleDialogOptionThirdParty },
            { RuleGenerationOptions.Removeparam, Resources.AddRuleDialogOptionRemoveparam },
            { RuleGenerationOptions.DnsType, Resources.AddRuleDialogOptionDnsTypeOption },
        };

        /// <summary>
        /// Formatted even when Value is not Appname, in which case Title never reads it.
        /// </summary>
        private readonly string m_AppExecutableTitle;

        private bool m_IsChecked;

        /// <summary>
        /// Constructor
        /// </summary>
        public GenerationOptionInfo(RuleGenerationOptions value, string assosiatedAppName, bool isEnabled, bool isChecked)
        {
            Value = value;
            IsEnabled = isEnabled;
            // Writes the field directly, so construction raises no IsChecked notification.
            m_IsChecked = isChecked;

            m_AppExecutableTitle = string.Format(Resources.AddRuleDialogOptionApp, assosiatedAppName);
        }

        /// <summary>
        /// Value
        /// </summary>
        public RuleGenerationOptions Value { get; }

        public string Title
        {
            get
            {
                if (Value == RuleGenerationOptions.Appname)
                {
                    return m_AppExecutableTitle;
                }

                // The map is filled once when the type initializes, so titles keep the resource
                // strings read at that moment.
                return OPTIONS_NAMING[Value];
            }
        }

        /// <summary>
        /// Is enabled
        /// </summary>
        [UsedImplicitly]
        public bool IsEnabled { get; }

        /// <summary>
        /// Is checked
        /// </summary>
        [UsedImplicitly]
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                // Only real changes notify, so a binding that writes back the same value raises
                // nothing.
                if (m_IsChecked == value)
                {
                    return;
                }

                m_IsChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
    }
}
