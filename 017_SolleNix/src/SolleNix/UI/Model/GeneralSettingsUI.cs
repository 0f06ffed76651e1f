/*
 * Holds the general settings shown in the UI as properties that raise change notifications. Each
 * setter returns early when the value is unchanged; otherwise it stores the value and raises
 * PropertyChanged with its own name. FiltersUpdatePeriod and UpdateChannel expose raw values, but
 * they store the choice as a selected UI object found in a freshly built option list. They read
 * through FilterUpdate and UpdateChannelUI, so those two properties must be assigned before the
 * raw properties are read or set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// General UI settings
    /// </summary>
    public class GeneralSettingsUI : INotifyPropertyChanged
    {
        private bool isAutoUpdateEnabled;
        private bool isShowUsefulAdEnabled;
        private bool debugMode;
        private CultureInfo selectedLanguage;
        private bool isRunOnStartup;
        private GeneralSettingsFilterUpdatesUI selectedFilterUpdate;
        private UpdateChannelUI updateChannel;
        private string userPreferencesPath;

        /// <summary>
        /// Checks if UIs auto update is enabled
        /// </summary>
        public bool IsAutoUpdateEnabled
        {
            get { return isAutoUpdateEnabled; }
            set
            {
                if (isAutoUpdateEnabled == value)
                    return;

                isAutoUpdateEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Checks if useful ads filter enabled feature enabled
        /// </summary>
        public bool IsShowUsefulAdEnabled
        {
            get { return isShowUsefulAdEnabled; }
            set
            {
                if (isShowUsefulAdEnabled == value)
                    return;

                isShowUsefulAdEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Debug mode
        /// </summary>
        public bool DebugMode
        {
            get { return debugMode; }
            set
            {
                if (debugMode == value)
                    return;

                debugMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Language
        /// </summary>
        public List<CultureInfo> Languages
        {
            get
            {
                // First throws InvalidOperationException if no culture has the tag "en".
                var en = UiResources.Cultures.First(culture => culture.IetfLanguageTag == "en");
                // A new list is built on every read, so callers may change it without touching
                // UiResources.Cultures.
                var list = UiResources.Cultures.ToList();
                // Example: native names "English", "Deutsch" and "русский" sort by ordinal code to
                // "Deutsch", "English", "русский". Moving English to the front then gives
                // "English", "Deutsch", "русский".
                list.Sort((c1, c2) => string.CompareOrdinal(c1.NativeName, c2.NativeName));

                list.Remove(en);
                list.Insert(0, en);
                return list;
            }
        }

        /// <summary>
        /// Current language
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get
            {
                return selectedLanguage;
            }

            set
            {
                if (selectedLanguage == value)
                    return;

                selectedLanguage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filters update period value
        /// </summary>
        public long FiltersUpdatePeriod
        {
            get
            {
                // Throws NullReferenceException while FilterUpdate is still null.
                return FilterUpdate.Value;
            }
            set
            {
                // FilterUpdate is read here before the lookup, so setting this property first on a
                // new instance also throws.
                if (FilterUpdate.Value == value)
                    return;

                // Only 1, 3 or 7 days in milliseconds match: 86,400,000, 259,200,000 or
                // 604,800,000. Any other value is silently ignored and leaves the selection
                // unchanged.
                var filterUpdatePeriod = FiltersUpdatePeriodsAvailable.FirstOrDefault(period => period.Value == value);
                if (filterUpdatePeriod != null)
                {
                    // Assigning FilterUpdate raises its own notification, and the next line raises
                    // one for FiltersUpdatePeriod. This way bindings to either the object or the
                    // number refresh.
                    FilterUpdate = filterUpdatePeriod;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// List of available update periods
        /// </summary>
        public List<GeneralSettingsFilterUpdatesUI> FiltersUpdatePeriodsAvailable
        {
            get
            {
                // Each read creates new option objects whose values are in milliseconds. The
                // object kept in FilterUpdate is not one of the instances returned by a later
                // read.
                return new List<GeneralSettingsFilterUpdatesUI>()
                {
                    new GeneralSettingsFilterUpdatesUI((long)TimeSpan.FromDays(1).TotalMilliseconds),
                    new GeneralSettingsFilterUpdatesUI((long)TimeSpan.FromDays(3).TotalMilliseconds),
                    new GeneralSettingsFilterUpdatesUI((long)TimeSpan.FromDays(7).TotalMilliseconds)
                };
            }
        }

        /// <summary>
        /// Selected filters update period
        /// </summary>
        public GeneralSettingsFilterUpdatesUI FilterUpdate
        {
            get
            {
                return selectedFilterUpdate;
            }

            set
            {
                if (selectedFilterUpdate == value)
                    return;

                selectedFilterUpdate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Update channel, either stable or development
        /// </summary>
        public UpdateChannel UpdateChannel
        {
            get
            {
                // Like FiltersUpdatePeriod, this throws NullReferenceException until
                // UpdateChannelUI has been assigned.
                return UpdateChannelUI.UpdateChannel;
            }

            set
            {
                if (UpdateChannelUI.UpdateChannel == value)
                    return;

                // Only Stable and Dev are offered, so any other UpdateChannel value finds no match
                // and is ignored.
                var updateChannelUi = UpdateChannelsUI.FirstOrDefault(channel => channel.UpdateChannel == value);
                if (updateChannelUi != null)
                {
                    // Two notifications follow: one for UpdateChannelUI from its setter, then one
                    // for UpdateChannel.
                    UpdateChannelUI = updateChannelUi;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// List of all update channels
        /// </summary>
        public List<UpdateChannelUI> UpdateChannelsUI
        {
            get
            {
                // Each read builds new instances that pair an enum value with its localized label.
                return new List<UpdateChannelUI>
                {
                    new UpdateChannelUI(UpdateChannel.Stable, UiResources.UpdateChannel_Stable),
                    new UpdateChannelUI(UpdateChannel.Dev, UiResources.UpdateChannel_Dev)
                };
            }
        }

        /// <summary>
        /// Update channel
        /// </summary>
        public UpdateChannelUI UpdateChannelUI
        {
            get
            {
                return updateChannel;
            }

            set
            {
                if (updateChannel == value)
                    return;

                updateChannel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Is run on PC startup
        /// </summary>
        public bool IsRunOnStartup
        {
            get { return isRunOnStartup; }
            set
            {
                if (isRunOnStartup == value)
                    return;

                isRunOnStartup = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// User Preferences.xml file real path
        /// </summary>
        public string UserPreferencesPath
        {
            get { return userPreferencesPath; }
            set
            {
                if (userPreferencesPath == value)
                    return;

                userPreferencesPath = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Property changed event handler
        /// http://stackoverflow.com/questions/2034855/what-is-the-difference-between-inotifypropertychanged-and-dependencyproperty
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// On property changed event invoker
        /// </summary>
        /// <param name="propertyName">Changed property name</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local variable so that a subscriber removed between the
            // null check and the call cannot turn the invocation into a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
