/*
 * Holds one certificate's details as a serializable bag of properties: a name, the raw certificate
 * bytes, a store name, a subject and two further strings, all read and written freely by callers.
 */
using System;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Common.Helpers
{
    /// <summary>
    /// simple class for pass properties and install/uninstall certificate
    /// </summary>
    [Serializable]
    internal class CertificateProperties
    {
        [ManualMarshalStringToPtr]
        internal String Name { get; set; }

        /// <summary>
        /// The only property without the ManualMarshalStringToPtr attribute; every string property
        /// carries it.
        /// </summary>
        internal Byte[] CertData { get; set; }

        [ManualMarshalStringToPtr]
        internal String SystemStoreName { get; set; }

        [ManualMarshalStringToPtr]
        internal String Subject { get; set; }

        [ManualMarshalStringToPtr]
        internal String FirefoxPassword { get; set; }

        [ManualMarshalStringToPtr]
        internal String NssCertutilPath { get; set; }
    }
}
