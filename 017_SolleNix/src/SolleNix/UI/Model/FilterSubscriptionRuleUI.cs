/*
 * Editable view model for one ad-filter rule that raises change notifications and can fire a
 * deferred save when its text changes. A caller snapshots the rule with ScheduleSave and registers
 * a callback. The next assignment of different text to RuleText invokes that callback with the old
 * snapshot and the live object, then forgets both. RuleType is not stored but derived from
 * RuleText by prefix and modifier checks, so each text change also announces a RuleType change.
 */
namespace Sollenix.UI.Model
{
    using System;

    using SolleNix.Utils.Wpf;

    using Sollenix.Commons.Model.Enums;

    /// <summary>
    /// Filter subscription rule.
    /// </summary>
    public class FilterSubscriptionRuleUI : AbstractNotifyPropertyChanged, ICloneable
    {
        public const long NEW_RULE_ID = -1;

        /// <summary>
        /// Pending callback set by ScheduleSave, used together with m_PreviousVersion.
        /// </summary>
        private Action<FilterSubscriptionRuleUI, FilterSubscriptionRuleUI> m_SaveAction;

        private string m_RuleText;

        private FilterSubscriptionRuleUI m_PreviousVersion;

        private bool m_IsEnabled;

        /// <summary>
        /// Constructor
        /// </summary>
        public FilterSubscriptionRuleUI()
        {
            // New rules start enabled and carry NEW_RULE_ID (-1) as their id.
            IsEnabled = true;
            RuleId = NEW_RULE_ID;
        }

        /// <summary>
        /// True if rule is reloading
        /// </summary>
        public bool Reloading { get; set; }

        public int FilterId { get; set; }

        public string RuleText
        {
            get { return m_RuleText; }
            set
            {
                // Assigning the same text returns here with no notifications and leaves any
                // scheduled save pending for a later real change.
                if (m_RuleText == value)
                {
                    return;
                }

                m_RuleText = value;
                OnPropertyChanged(nameof(RuleText));
                OnPropertyChanged(nameof(RuleType));

                // Trying to save the rule if any changes were made using "ScheduleSave"
                if (m_PreviousVersion == null || m_SaveAction == null)
                {
                    return;
                }
                // Example: after ScheduleSave while the text is "a", setting "b" calls the
                // callback with (snapshot "a", this "b").
                if (!object.Equals(m_PreviousVersion.RuleText, RuleText))
                {
                    m_SaveAction.Invoke(m_PreviousVersion, this);
                }

                // Clearing both fields makes a scheduled save fire at most once; further edits
                // need another ScheduleSave.
                m_SaveAction = null;
                m_PreviousVersion = null;
            }
        }

        public long RuleId { get; set; }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                if (m_IsEnabled == value)
                {
                    return;
                }

                m_IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public AdFilterRuleType RuleType
        {
            get
            {
                // Checks run in order and the first match wins, so "@@||x^$important" is
                // Whitelist, not Important; null or empty text counts as Blocking.
                if (String.IsNullOrEmpty(RuleText))
                {
                    return AdFilterRuleType.Blocking;
                }

                if (RuleText.StartsWith("@@"))
                {
                    return AdFilterRuleType.Whitelist;
                }

                if (RuleText.StartsWith("#"))
                {
                    return AdFilterRuleType.Hide;
                }

                // String.Contains is an ordinal, case-sensitive search, so these modifiers match
                // anywhere in the text but only in this exact spelling.
                if (RuleText.Contains("$important") || RuleText.Contains("$third-party") || RuleText.Contains("$3p") || RuleText.Contains("$last-resort"))
                {
                    return AdFilterRuleType.Important;
                }

                if (RuleText.Contains("$popup") || RuleText.Contains("$redirect") || RuleText.Contains("$missingcookie") || RuleText.Contains("$rp"))
                {
                    return AdFilterRuleType.Popup;
                }

                if (RuleText.Contains("$removeparam") || RuleText.Contains("$removeheader"))
                {
                    return AdFilterRuleType.Removeparam;
                }

                if (RuleText.Contains("$csp") || RuleText.Contains("$replace"))
                {
                    return AdFilterRuleType.Csp;
                }

                return AdFilterRuleType.Blocking;
            }

            set
            { }
        }

        /// <summary>
        /// Fast clone rule version
        /// This method doesn't use reflection
        /// </summary>
        public object Clone()
        {
            return CloneInner();
        }

        private FilterSubscriptionRuleUI CloneInner()
        {
            // The copy starts without a pending save, so assigning RuleText in this initializer
            // never triggers a callback, and the save fields are not copied.
            var clone = new FilterSubscriptionRuleUI
            {
                FilterId = FilterId,
                IsEnabled = IsEnabled,
                RuleText = RuleText,
                RuleId = RuleId,
                Reloading = Reloading
            };

            return clone;
        }

        public override string ToString()
        {
            return RuleText;
        }

        public void ScheduleSave(Action<FilterSubscriptionRuleUI, FilterSubscriptionRuleUI> saveAction)
        {
            // The snapshot holds the text as it is now, and a second call replaces any earlier
            // pending callback and snapshot.
            m_PreviousVersion = CloneInner();
            m_SaveAction = saveAction;
        }
    }
}
