namespace SolleNix.Utils.Ipc
{
    /// <summary>
    /// Names of the IPC objects the UI checks (018's ClientApplicationStartupService). The name of the
    /// mutex the service holds while it restarts itself for an upgrade is not in the first commit and no
    /// file creates that mutex: it stands as its own name.
    /// </summary>
    public static class IpcNameConstants
    {
        public const string RestartSoftMutexName = nameof(RestartSoftMutexName);
    }
}
