/*
 * Pairs a CultureInfo with a localized string; lists of these carry the per-culture names and
 * descriptions. Both properties have private setters, so outside code can set values only through
 * a constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;

namespace Sollenix.Global.Model.Userscripts
{
    [DataContract]
    public class UserscriptLocalizationItem
    {
        private CultureInfo _culture;
        private string _value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptLocalizationItem(string languageCode, string value) { }

        /// <summary>
        /// Json.NET uses this overload when deserializing, matching the culture and value
        /// parameters by name to the Culture and Value properties; neither argument is checked for
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public UserscriptLocalizationItem(CultureInfo culture, string value)
        {
            _culture = culture;
            _value = value;
        }

        #region Public properties

        [DataMember]
        public CultureInfo Culture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _culture; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _culture = value; }
        }

        [DataMember]
        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _value = value; }
        }

        #endregion
    }
}
