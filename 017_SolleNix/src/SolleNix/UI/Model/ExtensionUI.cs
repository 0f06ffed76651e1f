/*
 * Holds a userscript or style for display, raising change notifications for IsEnabled and Content
 * only when the new value differs from the stored one. The localized name and description are
 * chosen from per-culture lists for the current application language, first by exact culture and
 * then by two-letter language, and fall back to the plain Name or Description. Name and
 * Description carry NotMappedToSciter, while the localized properties do not.
 */
using Sollenix.Commons.Culture;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Userscripts;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Wpf;
using Sollenix.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.UI.Model
{
    public class ExtensionUI : AbstractNotifyPropertyChanged
    {
        
        #region Fields

        private bool m_IsEnabled;
        private string m_Content;

        #endregion

        #region Properties

        [NotMappedToSciter]
        public string Name { get; set; }

        /// <summary>
        /// LocalizedNames must be set before this is read, because GetLocalizedItem reads its
        /// Count.
        /// </summary>
        public string LocalizedName => GetLocalizedItem(LocalizedNames) ?? Name;

        public List<UserscriptLocalizationItem> LocalizedNames { get; set; }

        public List<UserscriptLocalizationItem> LocalizedDescriptions { get; set; }

        [NotMappedToSciter]
        public string Description { get; set; }

        public string LocalizedDescription => GetLocalizedItem(LocalizedDescriptions) ?? Description;

        public string Homepage { get; set; }

        public string Icon { get; set; }

        public string Version { get; set; }

        public string LastUpdateInfo
        {
            get
            {
                var resourceFormatString = Resources.LastUpdatedDateTime;
                // The "g" pattern gives the culture's short date and time, while the separate time
                // part uses a fixed 24-hour pattern with seconds, e.g. 14:05:09.
                var date = LastUpdateTime.ToString("g");
                var time = LastUpdateTime.ToString("HH:mm:ss");
                // The versioned text is built first but returned only when Version is non-empty;
                // otherwise the resource without a version slot gets the same date and time.
                var result = String.Format(resourceFormatString, Version, date, time);

                if (!string.IsNullOrEmpty(Version))
                {
                    return result;
                }

                result = String.Format(Resources.LastUpdatedDateTimeWithoutVersion, date, time);
                return result;
            }
        }

        public bool IsStyle { get; set; }

        public bool IsCustom { get; set; }

        public string Path { get; set; }

        public bool IsEnabled
        {
            get => m_IsEnabled;
            set
            {
                // if value equals to current -> nothing to do
                if (value.Equals(m_IsEnabled))
                {
                    return;
                }

                // else set with notify
                m_IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public DateTime LastUpdateTime { get; set; }

        public bool UnsafeCspRequired { get; set; }

        public string Content
        {
            get => m_Content;
            set
            {
                // Setting the same text again raises no change notification.
                if (StringUtils.Equals(value, m_Content))
                {
                    return;
                }
                m_Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        /// <summary>
        /// An empty list gives null so the caller falls back to the plain value; the list itself
        /// must not be null.
        /// </summary>
        private static string GetLocalizedItem(ICollection<UserscriptLocalizationItem> items)
        {
            if (items.Count == 0)
            {
                return null;
            }

            // An exact culture match wins; otherwise the first item with the same two-letter
            // language is taken, e.g. application language de-AT falls back to an item for de-DE.
            var localizedName = items.FirstOrDefault(x => Equals(x.Culture, Localization.ApplicationLanguage))
                                ?? items.FirstOrDefault(x => x.Culture.TwoLetterISOLanguageName == Localization.ApplicationLanguage.TwoLetterISOLanguageName);

            return localizedName?.Value;
        }


        #endregion
    }

}
