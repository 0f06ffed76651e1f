namespace Sollenix.Service.Application
{
    /// <summary>
    /// The agent's side of an upgrade, as the API server calls it (NotifyUpgradeReceived). No
    /// first-commit class implements it and the locator registers none.
    /// </summary>
    public interface IAgentClientService
    {
        void ReleaseUpgradeMutex();
    }
}
