/*
 * A ClientMessage that carries a single IsActive flag, fixed at construction by its private
 * setter.
 */
namespace Sollenix.UI.Events
{
    public class ClientMainWindowStateChanged: ClientMessage
    {
        public ClientMainWindowStateChanged(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsActive { get; private set; }
    }
}
