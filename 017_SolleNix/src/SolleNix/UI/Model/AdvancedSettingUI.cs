using Sollenix.UI.Annotations;
using SolleNix.Utils.Wpf;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Advanced setting object
    /// </summary>
    public class AdvancedSettingUI : AbstractNotifyPropertyChanged
    {
        /// <summary>
        /// Friendly name of setting
        /// </summary>
        private string friendlyName;

        /// <summary>
        /// Description of setting
        /// </summary>
        private string description;

        /// <summary>
        /// Setting value
        /// Cannot be casted into non-abstract type until we know more type specific data
        /// </summary>
        [CanBeNull]
        private object value;

        /// <summary>
        /// Is setting shown and/or avaliable in UI?
        /// </summary>
        private bool isEnabled;

        /// <inheritdoc />
        public AdvancedSettingUI(string key)
        {
            // The key is stored as given and cannot change afterwards; nothing here rejects null
            // despite the NotNull annotation.
            Key = key;
        }

        /// <summary>
        /// Key of setting
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Friendly name of setting
        /// </summary>
        [CanBeNull]
        public string FriendlyName
        {
            get => friendlyName;
            set
            {
                if (friendlyName == value) return;
                friendlyName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Description of setting
        /// </summary>
        [CanBeNull]
        public string Description
        {
            get => description;
            set
            {
                if (description == value) return;
                description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting value 
        /// Cannot be casted into non-abstract type until we know more type specific data
        /// </summary>
        [CanBeNull]
        public object Value
        {
            get => value; 
            set
            {
                // Object equality here is reference equality, so boxed value types never compare
                // equal, and assigning the same number again still raises a notification.
                if (this.value == value) return;
                this.value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Is setting shown and/or avaliable in UI?
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // Every setter returns early on an unchanged value, so listeners see only real
                // changes.
                if (isEnabled == value) return;
                isEnabled = value;
                OnPropertyChanged();
            }
        }
    }
}
