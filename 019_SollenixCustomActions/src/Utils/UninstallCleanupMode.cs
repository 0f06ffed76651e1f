namespace Sollenix.CustomActions.Utils
{
    /// <summary>
    /// What uninstall removes of the user's data, from the REMOVE_SETTINGS and REMOVE_BACKUPS choices.
    /// </summary>
    public enum UninstallCleanupMode
    {
        RemoveNothing,
        RemoveBackupsOnly,
        RemoveEverythingExceptBackups,
        RemoveEverything
    }
}
