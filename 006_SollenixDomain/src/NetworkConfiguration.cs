/*
 * Holds network-stack settings as a data-contract object: proxy mode, host, port and credentials,
 * the traffic-filtering mode, the built-in proxy port, and the HTTPS and WFP driver flags. The
 * three constructors build an instance from explicit arguments, from application defaults, or by
 * copying another configuration. Equality compares all nine properties by value. GetHashCode mixes
 * the same nine properties, so equal instances hash alike and can be used as dictionary keys.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using FiltrationMode = Sollenix.Domain.Settings.FiltrationMode;
using ProxySettings = Sollenix.Domain.Settings.ProxySettings;
using Sollenix.Domain.State;
using static Sollenix.Domain.Configurations;

namespace Sollenix.Domain
{
    /// <summary>
    /// Настройки сетевого стека
    /// </summary>
    [DataContract]
    public class NetworkConfiguration
    {

        #region Constructor

        /// <summary>
        /// Host, port, user, password and SollenixProxyPort are not set here and stay null.
        /// </summary>
        public NetworkConfiguration(FiltrationMode filtrationMode, ProxySettings proxySettings, bool filterHttps, bool isWfpDriverEnabled)
        {
            FiltrationMode = filtrationMode;
            ProxySettings = proxySettings;
            FilterHttps = filterHttps;
            IsWfpDriverEnabled = isWfpDriverEnabled;
        }

        public NetworkConfiguration()
        {
            // Only the two flags are read from the default application state; the proxy fields
            // stay null and the two mode properties keep their type defaults.
            FilterHttps = DefaultApplicationState.Configuration.NetworkConfiguration.FilterHttps;

            IsWfpDriverEnabled = DefaultApplicationState.Configuration.NetworkConfiguration.IsWfpDriverEnabled;
        }

        /// <summary>
        /// Copies every property from configuration.NetworkConfiguration, so a null configuration
        /// or a null nested NetworkConfiguration throws NullReferenceException before any field is
        /// set.
        /// </summary>
        public NetworkConfiguration(Configuration configuration)
        {
            ProxySettings = configuration.NetworkConfiguration.ProxySettings;
            ProxyHost = configuration.NetworkConfiguration.ProxyHost;
            ProxyPort = configuration.NetworkConfiguration.ProxyPort;
            ProxyUser = configuration.NetworkConfiguration.ProxyUser;
            ProxyPassword = configuration.NetworkConfiguration.ProxyPassword;
            FiltrationMode = configuration.NetworkConfiguration.FiltrationMode;
            SollenixProxyPort = configuration.NetworkConfiguration.SollenixProxyPort;
            FilterHttps = configuration.NetworkConfiguration.FilterHttps;
            IsWfpDriverEnabled = configuration.NetworkConfiguration.IsWfpDriverEnabled;
        } 
        #endregion

        #region Properties

        /// <summary>
        /// Прокси сервер
        /// </summary>
        [DataMember]
        public ProxySettings ProxySettings { get; set; }

        /// <summary>
        /// Хост прокси сервера
        /// </summary>
        [DataMember]
        public string ProxyHost { get; set; }

        /// <summary>
        /// Порт прокси сервера
        /// </summary>
        [DataMember]
        public int? ProxyPort { get; set; }

        /// <summary>
        /// Пользователь прокси сервера
        /// </summary>
        [DataMember]
        public string ProxyUser { get; set; }

        /// <summary>
        /// Пароль прокси сервера
        /// </summary>
        [DataMember]
        public string ProxyPassword { get; set; }
        

        /// <summary>
        /// Режим обработки траффика
        /// </summary>
        [DataMember]
        public FiltrationMode FiltrationMode { get; set; }

        /// <summary>
        /// Порт встроенного прокси сервера
        /// </summary>
        [DataMember]
        public int? SollenixProxyPort { get; set; }
        
        /// <summary>
        /// Фильтрация HTTPS траффика
        /// </summary>
        [DataMember]
        public bool FilterHttps { get; set; }

        /// <summary>
        /// Включен ли WFP драйвер
        /// </summary>
        [DataMember]
        public bool IsWfpDriverEnabled { get; set; }

        #endregion

        #region Equality

        /// <summary>
        /// object.Equals(left, right) returns true when both are null and false when only one is
        /// null. Otherwise it calls the Equals(object) override, so the operator never throws on
        /// null.
        /// </summary>
        public static bool operator ==(NetworkConfiguration left, NetworkConfiguration right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(NetworkConfiguration left, NetworkConfiguration right)
        {
            return !Equals(left, right);
        }

        
        /// <summary>
        /// Produces one "Name=value" line per property in declaration order, with no trailing
        /// newline; null strings and empty nullable ports print as nothing after the "=".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("ProxySettings={0}", ProxySettings);
            sb.AppendLine();
            sb.AppendFormat("ProxyHost={0}", ProxyHost);
            sb.AppendLine();
            sb.AppendFormat("ProxyPort={0}", ProxyPort);
            sb.AppendLine();
            sb.AppendFormat("ProxyUser={0}", ProxyUser);
            sb.AppendLine();
            sb.AppendFormat("ProxyPassword={0}", ProxyPassword);
            sb.AppendLine();
            sb.AppendFormat("FiltrationMode={0}", FiltrationMode);
            sb.AppendLine();
            sb.AppendFormat("SollenixProxyPort={0}", SollenixProxyPort);
            sb.AppendLine();
            sb.AppendFormat("FilterHttps={0}", FilterHttps);
            sb.AppendLine();
            sb.AppendFormat("IsWfpDriverEnabled={0}", IsWfpDriverEnabled);
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check rather than "is", so an instance of a derived type never equals
            // a NetworkConfiguration, which keeps Equals symmetric.
            if (obj.GetType() != typeof(NetworkConfiguration)) return false;
            return Equals((NetworkConfiguration)obj);
        }

        public bool Equals(NetworkConfiguration other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static Equals calls compare strings by value and treat two nulls as equal.
            // ProxyPort.Equals on Nullable<int> also counts two empty values as equal, and an
            // empty value is never equal to any number.
            return Equals(other.ProxySettings, ProxySettings) && Equals(other.ProxyHost, ProxyHost) && other.ProxyPort.Equals(ProxyPort) && 
                Equals(other.ProxyUser, ProxyUser) && Equals(other.ProxyPassword, ProxyPassword) && Equals(other.FiltrationMode, FiltrationMode) && 
                Equals(other.SollenixProxyPort, SollenixProxyPort) && other.FilterHttps.Equals(FilterHttps) && other.IsWfpDriverEnabled.Equals(IsWfpDriverEnabled);
        }

        public override int GetHashCode()
        {
            // The unchecked block lets the multiply-and-xor chain wrap on overflow instead of
            // throwing. This matters under checked compilation, where products such as a large
            // hash times 397 would otherwise exceed int range.
            unchecked
            {
                // Seeds the hash with ProxySettings cast to int. The chain then feeds in the same
                // fields, in the same order, that Equals compares.
                int result = (int)ProxySettings;
                result = (result * 397) ^ (ProxyHost != null ? ProxyHost.GetHashCode() : 0);
                result = (result * 397) ^ ProxyPort.GetHashCode();
                result = (result * 397) ^ (ProxyUser != null ? ProxyUser.GetHashCode() : 0);
                result = (result * 397) ^ (ProxyPassword != null ? ProxyPassword.GetHashCode() : 0);
                result = (result * 397) ^ (int)FiltrationMode;
                // Nullable<int>.GetHashCode already yields 0 for an empty value, so the HasValue
                // guard gives the same result as the unguarded ProxyPort line above.
                result = (result * 397) ^ (SollenixProxyPort.HasValue ? SollenixProxyPort.GetHashCode() : 0);
                // bool.GetHashCode gives 1 for true and 0 for false. If every earlier field
                // contributes 0, the flags alone decide the result: with FilterHttps true, result
                // becomes 1, and the next step gives 1*397 ^ 0 = 397.
                result = (result * 397) ^ FilterHttps.GetHashCode();
                result = (result * 397) ^ IsWfpDriverEnabled.GetHashCode();
                return result;
            }
        }

        #endregion
    }
}
