namespace Sollenix.Ipc.Events
{
    /// <summary>Уведомление о том, что миграция настроек закончилась неудачей</summary>
    public class ServiceSettingsUpgradeFailedMessage : ServiceToUIMessage
    {
    }
}
