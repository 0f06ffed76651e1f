/*
 * Lists protection states, including the in-between Enabling and Disabling; each EnumMember keeps
 * the member in the data contract.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace Sollenix.Global.Model.Application
{
    [DataContract, Serializable]
    public enum ProtectionState
    {
        [EnumMember]
        Enabled,
        [EnumMember]
        Enabling,
        [EnumMember]
        Disabled,
        [EnumMember]
        Disabling,
        [EnumMember]
        Error
    }
}
