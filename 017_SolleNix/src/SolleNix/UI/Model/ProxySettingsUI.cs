/*
 * Bindable proxy configuration made of the settings type, host, port, user name and password. Each
 * setter raises PropertyChanged when it receives a value different from the stored one. The port
 * has two views over one field, a plain int and a nullable int.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class ProxySettingsUI : INotifyPropertyChanged
    {
        #region Fields

        private string _proxyHost;
        private string _password;
        private string _proxyUser;
        /// <summary>
        /// ProxyPort and NullableProxyPort share this field, and it stays 0 until a port is set.
        /// </summary>
        private int _port;
        private ProxySettingsType _proxySettingsType;

        #endregion //Fields

        #region Public Properties

        public ProxySettingsType ProxySettingsType
        {
            get { return _proxySettingsType; }
            set
            {
                if (_proxySettingsType != value)
                {
                    _proxySettingsType = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ProxyHost
        {
            get { return _proxyHost; }
            set
            {
                if (_proxyHost != value)
                {
                    _proxyHost = value;
                    OnPropertyChanged();
                }
            }
        }

        public int ProxyPort
        {
            get { return _port; }
            set
            {
                if (_port != value)
                {
                    _port = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// The getter wraps the stored int, so it never returns null.
        /// </summary>
        public int? NullableProxyPort
        {
            get { return _port; }
            set
            {
                // A null value is ignored and the previous port kept. For example, with 8080
                // stored, assigning null leaves 8080 and raises nothing, while assigning 3128
                // stores 3128.
                if (value.HasValue && _port != value)
                {
                    _port = value.Value;
                    // The change is announced under the name NullableProxyPort only. The ProxyPort
                    // setter likewise names only ProxyPort, even though both read the same field.
                    OnPropertyChanged();
                }
            }
        }

        public string ProxyUser
        {
            get { return _proxyUser; }
            set
            {
                if (_proxyUser != value)
                {
                    _proxyUser = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ProxyPassword
        {
            get { return _password; }
            set
            {
                // Strings are compared by value here, so an equal password assigned again raises
                // nothing, while null and an empty string count as different.
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion //Public Properties

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #region OnPropertyChanged

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // OnPropertyChanged

        #endregion // INotifyPropertyChanged
    }
}
