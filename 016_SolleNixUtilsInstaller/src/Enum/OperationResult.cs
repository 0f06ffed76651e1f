/*
 * Final outcome of an operation, including cancellation and required reboot.
 */
namespace SolleNix.Utils.Installer.Enum
{
  public enum OperationResult
  {
    None,

    Success,

    Error,

    Reboot,

    Cancelled
  }
}
