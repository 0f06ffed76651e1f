/*
 * Fallback DNS choice for old advanced settings: None 0, System 1, Custom 2.
 */
using System;

namespace Sollenix.Commons.Model.Enums
{
    [Obsolete("Used for old advanced settings")]
    public enum DnsFallbackMode
    {
        None,
        System,
        Custom
    }
}
