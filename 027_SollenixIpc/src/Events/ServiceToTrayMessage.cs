namespace Sollenix.Ipc.Events
{
    public abstract class ServiceToTrayMessage : ServiceToUIMessage
    {
        protected ServiceToTrayMessage()
        {
            this.SenderId = null;
        }
    }
}
