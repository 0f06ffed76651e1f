/*
 * Proxy settings choices start at 1, so the zero default matches no member.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    [Serializable]
    public enum ProxySettingsType
    {
        NoProxy = 1,
        SystemDefault,
        Manual
    }
}
