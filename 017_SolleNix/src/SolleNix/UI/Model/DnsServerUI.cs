using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Extensions;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Dns Server UI class
    /// </summary>
    public class DnsServerUI : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Dns server name
        /// </summary>
        private string name;
        
        /// <summary>
        /// Dns server features list
        /// </summary>
        private List<DnsServerFeatureUI> featuresTypes;
        
        /// <summary>
        /// Dns server Id
        /// </summary>
        private int id;
        
        /// <summary>
        /// Dns server provider Id
        /// </summary>
        private int providerId;
        
        /// <summary>
        /// Dns server type
        /// </summary>
        private DnsServerType serverType;
        
        /// <summary>
        /// Dns server addresses
        /// </summary>
        private List<string> addresses;

        /// <summary>
        /// Dns server type to string mapping dictionary
        /// </summary>
        private static readonly Dictionary<DnsServerType, string> ServerTypeStrings = new Dictionary<DnsServerType, string>
        {
            {DnsServerType.Govt, LocalizationHelper.Instance.GetString("DnsServerUI_Govt") },
            {DnsServerType.National, LocalizationHelper.Instance.GetString("DnsServerUI_National")},
            {DnsServerType.Public, LocalizationHelper.Instance.GetString("DnsServerUI_Public")},
            {DnsServerType.Regional, LocalizationHelper.Instance.GetString("DnsServerUI_Regional")},
            {DnsServerType.SpecialPurpose, LocalizationHelper.Instance.GetString("DnsServerUI_SpecialPurpose")},
            {DnsServerType.StandardPurpose, LocalizationHelper.Instance.GetString("DnsServerUI_StandardPurpose")},
        };

        /// <inheritdoc />
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler through the null-conditional call avoids a race where the last
            // subscriber leaves between the check and the call.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Throws if Addresses is null, because the list is read without a check.
            return $"DnsServer '{Name}' {Addresses.ToNormalizedString()}";
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as DnsServerUI);
        }

        /// <summary>
        /// Checks whether another Dns server is equal to this one
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        private bool Equals(DnsServerUI other)
        {
            // Name, provider, type and features play no part; two servers are equal when Id
            // matches and the addresses match in the same order.
            return other != null &&
                Id == other.Id &&
                Addresses.SequenceEqual(other.Addresses);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Must hash only the fields Equals compares, so Id and addresses, and nothing that
            // Equals ignores.
            int hashCode = id.GetHashCode();
            // XOR ignores order, so ["a","b"] and ["b","a"] hash alike although Equals tells them
            // apart; that is allowed, it only adds collisions. A null Addresses list or null entry
            // throws here.
            return Addresses.Aggregate(hashCode, (current, a) => current ^ a.GetHashCode());
        }

        /// <inheritdoc />
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets Dns Server name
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
        /// Gets or sets Dns server Id
        /// </summary>
        public int Id
        {
            get => id;
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets Dns server provider Id
        /// </summary>
        public int ProviderId
        {
            get => providerId;
            set
            {
                if (providerId == value) return;
                providerId = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        ///  Gets or sets Dns server addresses
        /// </summary>
        public List<string> Addresses
        {
            get => addresses;
            set
            {
                // A fresh list with the same contents still counts as a change, while edits made
                // inside the current list raise nothing.
                if (addresses == value) return;
                addresses = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets Dns server type
        /// </summary>
        public DnsServerType ServerType
        {
            get => serverType;
            set
            {
                if (serverType == value) return;
                serverType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Labels come from the static table built once on first use of the type, so they stay in
        /// the language active then; a type missing from the table throws KeyNotFoundException, and
        /// changes to ServerType do not notify this property.
        /// </summary>
        public string ServerTypeString => ServerTypeStrings[serverType];

        /// <summary>
        /// Gets or sets Dns server features
        /// </summary>
        public List<DnsServerFeatureUI> FeaturesTypes
        {
            get => featuresTypes;
            set
            {
                // Reference check only: replacing the list notifies, changing items in it does
                // not.
                if (featuresTypes == value) return;
                featuresTypes = value;
                OnPropertyChanged();
            }
        }
    }
}
