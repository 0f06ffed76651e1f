/*
 * Holds six on/off switches for blocking page annoyances, such as cookie notices, popups, app
 * banners, widgets and social buttons, as a serializable data contract. ToString renders the
 * settings as indented JSON, and Clone copies each switch into a new object.
 */
using System;
using System.Runtime.Serialization;
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class AnnoyancesSettings : ICloneable
    {
        [DataMember]
        public bool BlockCookieNotices { get; set; }

        [DataMember]
        public bool BlockPopups { get; set; }

        [DataMember]
        public bool BlockMobileAppBanners { get; set; }

        [DataMember]
        public bool BlockWidgets { get; set; }

        [DataMember]
        public bool BlockOtherAnnoyances { get; set; }

        [DataMember]
        public bool BlockSocialButtons { get; set; }

        public override string ToString()
        {
            // Serialization goes through IgnorableSerializerContractResolver, with reference loops
            // ignored instead of raising an error.
            var resolver = new IgnorableSerializerContractResolver();

            var serializationSettings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = resolver
            };

            return JsonUtilsExt.Serialize<AnnoyancesSettings>(this, Formatting.Indented, serializationSettings);
        }

        public object Clone()
        {
            // Copies the fields one by one, so a newly added switch must also be added here, or
            // clones will come back with it false.
            var clone = new AnnoyancesSettings
            {
                BlockCookieNotices = BlockCookieNotices,
                BlockPopups = BlockPopups,
                BlockMobileAppBanners = BlockMobileAppBanners,
                BlockWidgets = BlockWidgets,
                BlockOtherAnnoyances = BlockOtherAnnoyances,
                BlockSocialButtons = BlockSocialButtons
            };

            return clone;
        }
    }
}
