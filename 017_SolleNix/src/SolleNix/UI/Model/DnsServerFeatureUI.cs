using SolleNix.Utils.Wpf;

using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Dns Server Feature UI class
    /// </summary>
    public class DnsServerFeatureUI : AbstractNotifyPropertyChanged
    {
        /// <summary>
        /// Dns feature logo path
        /// </summary>
        private string logoKey;
        
        /// <summary>
        /// Dns feature name
        /// </summary>
        private string name;
        
        /// <summary>
        /// Dns feature description
        /// </summary>
        private string description;
        
        /// <summary>
        /// Dns feature type
        /// </summary>
        private DnsServerFeatureType type;

        /// <summary>
        /// Gets or sets feature logo key
        /// </summary>
        public string LogoKey
        {
            get => logoKey;
            set
            {
                // Each setter skips equal values, so bindings are not refreshed needlessly; string
                // comparison is by content.
                if (logoKey == value) return;
                logoKey = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets Dns feature name
        /// </summary>
        [NotNull]
        public string Name
        {
            get => name;
            set
            {
                if (name == value) return;
                name = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets Dns feature description
        /// </summary>
        [NotNull]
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
        /// Gets or sets Dns feature type
        /// </summary>
        public DnsServerFeatureType Type
        {
            get => type;
            set
            {
                // Enum comparison is by underlying value, so reassigning the current type raises
                // nothing.
                if (type == value) return;
                type = value;
                OnPropertyChanged();
            }
        }
    }
}
