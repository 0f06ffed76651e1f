/*
 * Kinds of filtered application; Browser is the zero default value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    [Serializable]
    public enum FilteredApplicationType
    {
        Browser,
        Application,
        ModernUI
    }
}
