/*
 * Browser application install states; NotInstalled is the zero default value.
 */
using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    public enum BrowserApplicationState
    {
        NotInstalled,
        Installed,
        NotSupported
    }
}
