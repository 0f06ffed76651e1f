/*
 * A ClientMessage that carries an UpdateInfo given once at construction and exposed through a
 * getter-only property.
 */
using SolleNix.Updater;
namespace Sollenix.UI.Events
{
    public class ClientUpdateAvailableMessage : ClientMessage
    {
        public ClientUpdateAvailableMessage(UpdateInfo updateInfo)
        {
            UpdateInfo = updateInfo;
        }

        public UpdateInfo UpdateInfo { get; }
    }
}
