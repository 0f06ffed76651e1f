/*
 * Marks a failed client connection; adds no members to ClientMessage.
 */
namespace Sollenix.BrowserExtensionHost.Events
{
    public class ClientConnectionErrorMessage : ClientMessage
    {
    }
}
