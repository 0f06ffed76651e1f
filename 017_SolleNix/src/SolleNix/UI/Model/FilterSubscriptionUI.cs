/*
 * View model for one filter subscription shown in the UI, holding metadata, rule counts and
 * inactive-state flags with change notifications. Rule counts are written only through
 * SetRulesNumber, and their private setters also announce the dependent RulesNumberString and
 * HasDisabledRules. The subscription reads as inactive when its group is disabled or its tracking
 * level excludes it, and the setters of those two flags announce IsFilterInactive. Several display
 * strings are computed on each read from localized resources, including prefix and suffix texts
 * made by splitting a format at its {0} placeholder.
 */
namespace Sollenix.UI.Model
{
    using System;
    using System.Collections.Generic;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.Consts;
    using SolleNix.Utils.Lang;
    using SolleNix.Utils.Wpf;
    using Sollenix.Commons.Culture;
    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.UI.Properties;

    /// <summary>
    /// Filter subscription view model
    /// </summary>
    public class FilterSubscriptionUI : AbstractEditableObject
    {
        /// <summary>
        /// Marker at which the inactive-reason formats are split into prefix and suffix text.
        /// </summary>
        private const string INACTIVE_REASON_FORMAT_PLACEHOLDER = "{0}";

        private bool m_IsEnabled;

        /// <summary>
        /// Starts true so a subscription is not reported inactive before its group state is set.
        /// </summary>
        private bool m_IsGroupEnabled = true;

        private bool m_IsTrusted;

        private int m_RulesNumber;

        private int m_EnabledRulesNumber;

        private int m_DisabledRulesNumber;

        private bool m_IsExcludedByTrackingLevel;

        private string m_GroupInactiveReasonLinkText;

        private RouteName m_GroupInactiveReasonRoute;

        public FilterSubscriptionUI()
        {
            // EMPTY
        }

        /// <summary>
        /// Filter Id
        /// </summary>
        public int FilterId { get; set; }

        public int RulesNumber
        {
            get
            {
                return m_RulesNumber;
            }
            private set
            {
                m_RulesNumber = value;
                OnPropertyChanged(nameof(RulesNumber));
                // RulesNumberString is derived from the count, so it is re-announced whenever the
                // count is set.
                OnPropertyChanged(nameof(RulesNumberString));
            }
        }

        public int EnabledRulesNumber
        {
            get
            {
                return m_EnabledRulesNumber;
            }
            private set
            {
                m_EnabledRulesNumber = value;
                OnPropertyChanged(nameof(EnabledRulesNumber));
            }
        }

        public int DisabledRulesNumber
        {
            get
            {
                return m_DisabledRulesNumber;
            }
            private set
            {
                m_DisabledRulesNumber = value;
                OnPropertyChanged(nameof(DisabledRulesNumber));
                // Raised because HasDisabledRules reads DisabledRulesNumber.
                OnPropertyChanged(nameof(HasDisabledRules));
            }
        }

        public string RulesNumberString
        {
            get
            {
                // DeclensionUtils picks one of the three resource formats (singular, dual, plural)
                // from the count and the application language, and the chosen format is then
                // filled with the count itself.
                return string.Format(
                    DeclensionUtils.ChooseDeclensionForNumber((long)RulesNumber, Localization.ApplicationLanguage,
                        new[]
                        {
                            Resources.MainWindowsCountRulesSingular,
                            Resources.MainWindowsCountRulesDual,
                            Resources.MainWindowsCountRulesPlural
                        }),
                    RulesNumber);
            }
        }

        public FilterSubscriptionGroupUI FilterSubscriptionGroup { get; set; }

        /// <summary>
        /// True if subscription is enabled
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            // Unlike the guarded setters below, this setter raises a notification even when the
            // value is unchanged.
            set { m_IsEnabled = value; OnPropertyChanged(nameof(IsEnabled)); }
        }

        public bool IsGroupEnabled
        {
            get
            {
                return m_IsGroupEnabled;
            }
            set
            {
                if (m_IsGroupEnabled == value)
                {
                    return;
                }

                m_IsGroupEnabled = value;
                OnPropertyChanged(nameof(IsGroupEnabled));
                // IsFilterInactive depends on this flag, so its change is announced here as well.
                OnPropertyChanged(nameof(IsFilterInactive));
            }
        }

        public string GroupInactiveReasonLinkText
        {
            get
            {
                return m_GroupInactiveReasonLinkText;
            }
            set
            {
                if (m_GroupInactiveReasonLinkText == value)
                {
                    return;
                }

                m_GroupInactiveReasonLinkText = value;
                OnPropertyChanged(nameof(GroupInactiveReasonLinkText));
            }
        }

        public RouteName GroupInactiveReasonRoute
        {
            get
            {
                return m_GroupInactiveReasonRoute;
            }
            set
            {
                if (m_GroupInactiveReasonRoute == value)
                {
                    return;
                }

                m_GroupInactiveReasonRoute = value;
                OnPropertyChanged(nameof(GroupInactiveReasonRoute));
            }
        }

        public bool IsExcludedByTrackingLevel
        {
            get
            {
                return m_IsExcludedByTrackingLevel;
            }
            set
            {
                if (m_IsExcludedByTrackingLevel == value)
                {
                    return;
                }

                m_IsExcludedByTrackingLevel = value;
                OnPropertyChanged(nameof(IsExcludedByTrackingLevel));
                OnPropertyChanged(nameof(IsFilterInactive));
            }
        }

        /// <summary>
        /// Example: group enabled but excluded by tracking level gives true; group enabled and not
        /// excluded gives false.
        /// </summary>
        public bool IsFilterInactive => !IsGroupEnabled || IsExcludedByTrackingLevel;

        /// <summary>
        /// Index 0 always exists because Split returns at least one element, so the prefix is the
        /// whole format when it has no placeholder.
        /// </summary>
        public string GroupDisabledPrefix => SplitFormatParts(Resources.InactiveGroupDisabledFormat)[0];

        public string GroupDisabledSuffix
        {
            get
            {
                var parts = SplitFormatParts(Resources.InactiveGroupDisabledFormat);
                // A format without {0} yields one part and an empty suffix; for "A {0} B" the
                // prefix is "A " and the suffix " B". A second placeholder leaves any text after
                // it out of the suffix.
                return parts.Length <= 1 ? string.Empty : parts[1];
            }
        }

        public string TrackingLevelPrefix => SplitFormatParts(Resources.InactiveTrackingLevelFormat)[0];

        public string TrackingLevelSuffix
        {
            get
            {
                var parts = SplitFormatParts(Resources.InactiveTrackingLevelFormat);
                return parts.Length <= 1 ? string.Empty : parts[1];
            }
        }

        /// <summary>
        /// True if filter is editable
        /// If is not editable it cannot be deleted
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// True if filter is installed (Filter Metadata Cached)
        /// </summary>
        public bool IsInstalled { get; set; }

        /// <summary>
        /// Filter name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filter description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Filter homepage
        /// </summary>
        public string Homepage { get; set; }

        /// <summary>
        /// Filter version
        /// </summary>
        public string Version { get; set; }

        public string UpdatedLabel
        {
            get
            {
                string res = Resources.FilterEditorFrom;
                // When Version is null or empty, leading whitespace in the resource text is
                // trimmed from the label.
                if (string.IsNullOrEmpty(Version))
                {
                    res = res.TrimStart();
                }

                return res;
            }
        }

        /// <summary>
        /// Filter last update time
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        public string LastUpdateInfo
        {
            get
            {
                var lastUpdatedFormatString = Resources.LastUpdatedDateTime;
                var date = LastUpdateTime.ToString(StringConstants.SHORT_DATE_CULTURE);
                var time = LastUpdateTime.ToString(StringConstants.LONG_TIME_CULTURE);
                // In this call Version is format argument 0, date is argument 1 and time is
                // argument 2.
                string res = string.Format(lastUpdatedFormatString, Version, date, time);

                // With no version, the result is replaced by a second format that takes only date
                // and time, as arguments 0 and 1.
                if (string.IsNullOrEmpty(Version))
                {
                    res = string.Format(Resources.LastUpdatedDateTimeWithoutVersion, date, time);
                }

                return res;
            }
        }

        /// <summary>
        /// Filter last update time as a string
        /// </summary>
        public string LastUpdateString
        {
            get
            {
                // Calls DateTime.ToString() with no format, so the current culture's general
                // pattern applies.
                return LastUpdateTime.ToString();
            }
        }

        /// <summary>
        /// Filter last check time
        /// </summary>
        public DateTime LastUpdateCheckTime { get; set; }

        public int DisplayNumber { get; set; }

        public bool HasDisabledRules => DisabledRulesNumber > 0;

        public List<string> Languages { get; set; }

        public List<int> Tags { get; set; }

        public string SubscriptionUrl { get; set; }

        public bool IsCustom { get; set; }

        public FilterSubscriptionType Type { get; set; }

        /// <summary>
        /// True if filter is recommended
        /// </summary>
        public bool IsRecommended { get; set; }

        /// <summary>
        /// True if filter is trusted
        /// </summary>
        public bool IsTrusted
        {
            get { return m_IsTrusted; }
            // Notifies on every assignment, even when the value is unchanged.
            set { m_IsTrusted = value; OnPropertyChanged(nameof(IsTrusted)); }
        }

        private static String[] SplitFormatParts(string format)
        {
            // StringSplitOptions.None keeps empty pieces, so a format that begins with {0} gives
            // an empty prefix and still leaves the suffix at index 1.
            return format.Split(new[] { INACTIVE_REASON_FORMAT_PLACEHOLDER }, StringSplitOptions.None);
        }

        /// <summary>
        /// Example: SetRulesNumber(10, 2) sets EnabledRulesNumber to 10, DisabledRulesNumber to 2
        /// (so HasDisabledRules becomes true) and RulesNumber to 12, each raising its
        /// notifications.
        /// </summary>
        public void SetRulesNumber(int enabledRulesCnt, int disabledRulesCnt)
        {
            EnabledRulesNumber = enabledRulesCnt;
            DisabledRulesNumber = disabledRulesCnt;
            RulesNumber = enabledRulesCnt + disabledRulesCnt;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
