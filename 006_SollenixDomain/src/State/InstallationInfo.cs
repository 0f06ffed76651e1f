using System;
using System.Runtime.Serialization;
using Sollenix.Commons.App;
using Sollenix.Commons.RegistryMapping;

namespace Sollenix.Domain.State
{
    [RegistryKey(Key = "HKLM", Path = "Software\\Sollenix", ReadOnly = true)]
    [Serializable]
    public partial class InstallationInfo : ISerializable
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// Id of the application
        /// </summary>
        [RegistryValue(Value = "AppId", DefaultValue = "NOT_INSTALLED")]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Affiliate identifier set by user
        /// </summary>
        [RegistryValue(Value = "AffiliateId", DefaultValue = "")]
        public string AffiliateId { get; set; }

        /// <summary>
        /// Coupon id
        /// </summary>
        [RegistryValue(Value = "CouponId", DefaultValue = "")]
        public string CouponId { get; set; }

        /// <summary>
        /// Product version
        /// </summary>
        [RegistryValue(Value = "Version", DefaultValue = "")]
        public string AppVersion { get; set; }

        /// <summary>
        /// Name of the process that started installation
        /// </summary>
        [RegistryValue(Value = "ParentChain", DefaultValue = "unknown")]
        public string InstallerProcessChain { get; set; }

        /// <summary>
        /// Not mapped to the registry and not serialized, so it stays false after a registry read
        /// or deserialization.
        /// </summary>
        public bool IsExpired { get; set; }
    
        public InstallationInfo()
        {
        }

        /// <summary>
        /// Deserialization constructor; version is taken from the running product instead of the
        /// stream, so it always reflects the installed binaries.
        /// </summary>
        public InstallationInfo(SerializationInfo info, StreamingContext ctxt)
        {
            ApplicationId = (string)info.GetValue(XmlConstants.ApplicationIdTag, typeof(string));
            AppVersion = ApplicationUtils.ProductVersion;
            AffiliateId = (string)info.GetValue(XmlConstants.AffiliateIdTag, typeof(string));
            CouponId = (string)info.GetValue(XmlConstants.CouponIdTag, typeof(string));
            // The process chain may be absent from serialized data; a SerializationException falls
            // back to "unknown", matching the registry default.
            try
            {
                InstallerProcessChain = (string)info.GetValue(XmlConstants.InstallerProcessChain, typeof(string));
            }
            catch (SerializationException)
            {
                // HK-17626 иногда случается SerializationException;
                // т.к. это поле не является критичным, его значение выставляется в "unknown"
                InstallerProcessChain = "unknown";
            }

            // ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// AppVersion and IsExpired are deliberately not written; the constructor recomputes the
        /// version on read.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // ReSharper disable InconsistentNaming

            info.AddValue(XmlConstants.ApplicationIdTag, ApplicationId);
            info.AddValue(XmlConstants.AffiliateIdTag, AffiliateId);
            info.AddValue(XmlConstants.CouponIdTag, CouponId);
            info.AddValue(XmlConstants.InstallerProcessChain, InstallerProcessChain);

            // ReSharper restore InconsistentNaming
        }
    }
}
